using UnityEngine;

[System.Serializable]
public struct GameStates {
	public GameState initial;
	public GameState actionPhase;
	public GameState pause;
	public GameState victory;
	public GameState defeat;
	public GameState loading;
}

public class GameState {
	// called when the state is set or pushed
	public virtual void Enter() {}
	// called every frame while the state is current
	public virtual void Update() {}
}

public class Initial : GameState {}

public class Pause : GameState {}

public class Loading : GameState {}

/// <summary>
/// Counts the level timer down; when it runs out the defeat state is pushed.
/// </summary>
public class ActionPhase : GameState {
	public override void Update() {
		GameManager gm = Singleton<GameManager>.Instance;
		gm.SetCurrentTime(gm.GetCurrentTime() - Time.deltaTime);
		if (gm.GetCurrentTime() <= 0) {
			gm.SetCurrentTime(0);
			gm.stateManager.PushState(gm.gameStates.defeat);
		}
	}
}

public class Victory : GameState {
	public override void Enter() {
		Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowVictory);
	}
}

public class Defeat : GameState {
	public override void Enter() {
		Singleton<GameManager>.Instance.accelerating = false;
		Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowDefeat);
	}
}

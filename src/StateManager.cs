using System.Collections.Generic;

/// <summary>
/// A stack of game states; the top one is current.
/// </summary>
public class StateManager {

	Stack<GameState> states = new Stack<GameState>();

	public void SetState(GameState state) {
		if (states.Count > 0) {
			states.Pop();
		}
		PushState(state);
	}

	public void PushState(GameState state) {
		states.Push(state);
		state.Enter();
	}

	public void PopState() {
		states.Pop();
	}

	public GameState GetCurrentState() {
		return states.Peek();
	}
}

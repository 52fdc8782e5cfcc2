/*
 * An empty script component: it adds no fields and no behaviour.
 */
using UnityEngine;

public class PersonController : MonoBehaviour {

}

/*
 * Declares a behaviour with no members; attaching it adds no behaviour.
 */
using UnityEngine;

public class PlayerProperties : MonoBehaviour {
}

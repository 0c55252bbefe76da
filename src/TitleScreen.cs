/*
 * Declares no members, so it runs no code of its own.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {

}

/*
 * Makes Unity require an RCCCarControllerV2 on the same GameObject; the class itself has no
 * members.
 */
using UnityEngine;

[RequireComponent(typeof(RCCCarControllerV2))]
public class Modifications : MonoBehaviour
{
}

/*
 * Declares a MonoBehaviour with no fields or callbacks.
 */
using UnityEngine;

public class HarvesterHandHandler : MonoBehaviour
{
}

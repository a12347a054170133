using UnityEngine;

/// <summary>
/// Marks the child that holds a picked item; PlayerController.Pick parents the item to it.
/// </summary>
public class Hand : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// Marker that StoreWindowManager collects to tell whether a store window is open.
/// </summary>
public class StoreWindow : MonoBehaviour {}

/*
 * Empty component that declares no fields or methods of its own.
 */
using UnityEngine;
using EventAction;
using Facebook.MiniJSON;
using Middleware;
using Zynga.Zdk;

public class NoAdsPurchaseManager : MonoBehaviour {
}

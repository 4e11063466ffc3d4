/*
 * Controller connection states: Error is -1, Disconnected is zero, and higher values follow the
 * connection sequence.
 */
using UnityEngine;
[System.Serializable]
public enum GvrConnectionState {
    Error = -1, Disconnected = 0, Scanning = 1, Connecting = 2, Connected = 3
};

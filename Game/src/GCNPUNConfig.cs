/*
 * A Unity asset, made from the ScriptableObject/GCNPUNConfig menu, that holds Photon PUN settings:
 * log level, room capacity, game version and how long an empty room stays open on the server.
 */
using Photon.Pun;
using UnityEngine;

[CreateAssetMenu(fileName = "GCNPUNConfig", menuName = "ScriptableObject/GCNPUNConfig")]
public class GCNPUNConfig : ScriptableObject
{
    public PunLogLevel LogLevel = PunLogLevel.Informational;

    [Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players")]
    public byte MaxPlayersPerRoom = 2;

    [Tooltip("Version number of your game. Setting this updates the AppVersion, which separates your playerbase in matchmaking.")]
    public string PhotonGameVersion = "1";
    
    [Tooltip("Time (ms) until an empty room is closed by the server.")]
    public int EmptyRoomTtl = 12000;
}

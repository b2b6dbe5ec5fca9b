using Unity.Entities;
using Unity.NetCode;
using Unity.Networking.Transport;
using UnityEngine;

public class StartGameManager : MonoBehaviour
{
    [SerializeField]
    private PlayerLobbyData _playerLobbyData;
    [SerializeField]
    private float _matchLengthSeconds = 300f;
    [SerializeField]
    private ushort _port = 7979;

    /// <summary>
    /// Hosts the match: a server world listening on the port and a client world connected to it.
    /// </summary>
    private void Start()
    {
        World server = ClientServerBootstrap.CreateServerWorld("ServerWorld");
        World client = ClientServerBootstrap.CreateClientWorld("ClientWorld");

        using (var query = server.EntityManager.CreateEntityQuery(ComponentType.ReadWrite<NetworkStreamDriver>()))
            query.GetSingletonRW<NetworkStreamDriver>().ValueRW.Listen(NetworkEndpoint.AnyIpv4.WithPort(_port));
        using (var query = client.EntityManager.CreateEntityQuery(ComponentType.ReadWrite<NetworkStreamDriver>()))
            query.GetSingletonRW<NetworkStreamDriver>().ValueRW.Connect(client.EntityManager, NetworkEndpoint.LoopbackIpv4.WithPort(_port));

        client.EntityManager.AddComponentData(client.EntityManager.CreateEntity(),
            new PlayerDataFromLobby { PlayerAbility = _playerLobbyData.PlayerAbility });
        // Server time starts at zero, so the match ends after its length.
        server.EntityManager.AddComponentData(server.EntityManager.CreateEntity(),
            new EndGameTime { TimeToEndGameAt = _matchLengthSeconds });

        World.DefaultGameObjectInjectionWorld = client;
    }
}

/*
 * A serializable lobby record holding one player's number, ability, colour and name.
 */
using Unity.Mathematics;

[System.Serializable]
public class PlayerLobbyData
{
    public int PlayerNumber;
    public PlayerAbility PlayerAbility;
    public float4 PlayerColour;

    public string PlayerName;
}

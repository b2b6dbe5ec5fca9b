/*
 * An authoring MonoBehaviour that declares no members and carries no data.
 */
using UnityEngine;

public class ClientPlayerInputAuthoring : MonoBehaviour
{
}

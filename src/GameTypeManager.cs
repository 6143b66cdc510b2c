/*
 * Exposes the Easter game-type flag through a static Instance set in Awake.
 */
using UnityEngine;

public class GameTypeManager : MonoBehaviour
{
    public static GameTypeManager Instance;

    public bool IsBlobPartyEaster2016;

    private void Awake()
    {
        Instance = this;
    }
}

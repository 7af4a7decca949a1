using UnityEngine;

/// <summary>
/// Posts the game's sound events, by name, to the Fabric audio middleware.
/// </summary>
public class FabricManager : Singleton<FabricManager>
{
    public void PlaySFX_3D(FabricManagerID.SoundEvent i_Event, GameObject i_Object)
    {
        Fabric.EventManager.PostEvent(i_Event.ToString(), Fabric.EventAction.PlaySound, i_Object);
    }

    public void StopSFX_3D(FabricManagerID.SoundEvent i_Event, GameObject i_Object)
    {
        Fabric.EventManager.PostEvent(i_Event.ToString(), Fabric.EventAction.StopSound, i_Object);
    }
}

using UnityEngine;

/// <summary>
/// Armor-break camera: plays the shot of the broken part, on the player (PC01) or on the enemy
/// (PC02), like CameraBattleArmorBreakFull does for the full break.
/// </summary>
public class CameraBattleArmorBreak : MonoBehaviour
{
    private Animation aniCamera;

    void Awake()
    {
        aniCamera = this.GetComponent<Animation>();
    }

    public void PlayCameraSelf(ItemEquipmentData.PartsTypes partsType)
    {
        PlayCamera(partsType, "PC01");
    }

    public void PlayCameraEnemy(ItemEquipmentData.PartsTypes partsType)
    {
        PlayCamera(partsType, "PC02");
    }

    private void PlayCamera(ItemEquipmentData.PartsTypes partsType, string side)
    {
        if (aniCamera != null)
        {
            aniCamera.Stop();
            aniCamera.wrapMode = WrapMode.ClampForever;
            aniCamera.Play("CAMERA_ARMOR_BREAK_" + partsType.ToString().ToUpper() + "_" + side);
        }
    }
}

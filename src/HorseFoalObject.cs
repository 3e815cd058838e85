using UnityEngine;

public class HorseFoalObject : HorseObjectBase
{
    /// <summary>
    /// Decals fill slots from _DecalTex3; back-leg textures only apply while index is below 2,
    /// which holds while fewer than two leg textures have been set.
    /// </summary>
    public override void UpdateLegPattern(int footFL, int footFR, int footBL, int footBR)
    {
        if (horse == null) return;
        Debug.Log("test foal");
        int max = 2;
        int index = 0;
        int offset = 3;
        Material mat = horse.materials[1];
        if (footFL > 0)
        {
            mat.SetTexture("_DecalTex" + (offset + index), ResourcesManager.Load<Texture>("Textures/HorseDecal/Leg/FootFL/" + footFL, true)); index++;
        }
        if (footFR > 0)
        {
            mat.SetTexture("_DecalTex" + (offset + index), ResourcesManager.Load<Texture>("Textures/HorseDecal/Leg/FootFR/" + footFR, true)); index++;
        }
        if (footBL > 0 && index < max)
        {
            mat.SetTexture("_DecalTex" + (offset + index), ResourcesManager.Load<Texture>("Textures/HorseDecal/Leg/FootBL/" + footBL, true)); index++;
        }
        if (footBR > 0 && index < max)
        {
            mat.SetTexture("_DecalTex" + (offset + index), ResourcesManager.Load<Texture>("Textures/HorseDecal/Leg/FootBR/" + footBR, true)); index++;
        }
    }
}

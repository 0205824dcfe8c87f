/*
 * Swaps an NPC's face sprite for an expression. After the base accepts faceNum, faceName plus
 * faceNum + 1 is loaded into the face slot, e.g. faceName n_ with faceNum 0 loads n_1.png. An
 * empty faceName leaves the face unchanged.
 */
using UnityEngine;

public class NPCCharacter : Character
{
    const string resPath = "Character/npc/";
    // Body <- body
    // Face  <- face
    public enum PART { body=0, face }

    public string faceName = string.Empty;

    public override bool setFace(int faceNum)
    {
        if (!base.setFace(faceNum)) return false;
        if (faceName != string.Empty)
        {
            int realNum_gir = faceNum + 1;
            string spriteName_boy = faceName + realNum_gir;
            string path = string.Format("{0}{1}{2}", resPath, faceName, realNum_gir);
            parts[(int)PART.face].sprite2D = bundle.LoadAsset<Sprite>(faceName + realNum_gir + ".png");
            if (parts[(int)PART.face].sprite2D != null)
                parts[(int)PART.face].MakePixelPerfect();
        }
        return true;
    }
}

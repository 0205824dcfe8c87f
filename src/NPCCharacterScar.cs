/*
 * Works like NPCCharacter: faceName plus faceNum + 1 is loaded into the face slot after the base
 * accepts faceNum. The load is skipped when that name equals scarName. Scar puts the scarName
 * sprite into its own scar slot.
 */
using UnityEngine;

public class NPCCharacterScar : Character
{
    const string resPath = "Character/npc/";

    // Body <- body
    // Face  <- face
    public enum PART { body, face, scar }

    public string faceName = string.Empty;
    public string scarName = string.Empty;

    public override bool setFace(int faceNum)
    {
        if (!base.setFace(faceNum)) return false;
        if (faceName != string.Empty)
        {
            int realNum_gir = faceNum + 1;
            string spriteName_boy = faceName + realNum_gir;

            // When the expression name equals scarName, the face slot keeps its previous sprite,
            // e.g. faceName f_, faceNum 1 and scarName f_2 change nothing.
            if (spriteName_boy != scarName)
            {
                string path = string.Format("{0}{1}{2}", resPath, faceName, realNum_gir);
                parts[(int)PART.face].sprite2D = bundle.LoadAsset<Sprite>(spriteName_boy + ".png");

                if (parts[(int)PART.face].sprite2D != null)
                    parts[(int)PART.face].MakePixelPerfect();
            }
        }
        return true;
    }

    public override void Scar(int num)
    {
        base.Scar(num);
        string path = string.Format("{0}{1}", resPath, scarName);
        // No pixel-perfect sizing follows this load, unlike the face loads, so the scar keeps the
        // widget's current size.
        parts[(int)PART.scar].sprite2D = bundle.LoadAsset<Sprite>(scarName + ".png");
    }
}

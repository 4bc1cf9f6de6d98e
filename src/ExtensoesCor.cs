/*
 * Compares a Color with a Color32 at the Color32's 8-bit precision, so a colour set from a Color32
 * field compares equal to that field.
 */
using UnityEngine;

public static class ExtensoesCor
{
    public static bool Compare(this Color cor, Color32 outra)
    {
        Color32 cor32 = cor;
        return cor32.r == outra.r && cor32.g == outra.g && cor32.b == outra.b && cor32.a == outra.a;
    }
}

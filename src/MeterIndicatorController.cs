/*
 * Shows the in-game score as a rounded distance label, set once in Start.
 */
using System;
using TMPro;
using UnityEngine;

public class MeterIndicatorController : MonoBehaviour
{
    [SerializeField]
    private IntVariable scoreInGame;

    private TextMeshPro textMesh;

    private void Start()
    {
        textMesh = GetComponentInChildren<TextMeshPro>();
        ChangeText();
    }


    private void ChangeText()
    {
        // Nearest 100 below 1000, else nearest 500: 740 gives 700m and 1260 gives 1500m;
        // Math.Round takes halves to the even value, so 250 gives 200m.
        int multiplier = scoreInGame.Value < 1000 ? 100 : 500;
        var roundValue = Math.Round((double)scoreInGame.Value / multiplier, 0) * multiplier;
        textMesh.text = roundValue + "m";
    }
}

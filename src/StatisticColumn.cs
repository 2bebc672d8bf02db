/*
 * Shows one bar of a statistics chart: a score label plus a slider whose fill has a minimum that
 * grows with the score's digit count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatisticColumn : MonoBehaviour
{
    public Slider slider;
    public Text scores;

    public void Refresh(Int32 value, Single percent)
    {
        scores.text = value.ToString();

        // Minimum fill is (log10(value) + 1) * 0.04. For 100 it is 0.12, so a percent of 0.05 is
        // raised to 0.12. For 0 the bound is negative infinity, so percent is kept.
        if (percent < (Math.Log10(value) + 1) * 0.04f)
        {
            percent = (Single)(Math.Log10(value) + 1) * 0.04f;
        }

        slider.value = percent;
        gameObject.SetActive(true);
    }
}

/*
 * Groups a parent object with the slider, caption and input field shown for one custom parameter,
 * set up in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



[Serializable]
public class CustomParamUI{
    public GameObject parent;
    public Slider slider;
    public Text caption;
    public InputField inputField;
}

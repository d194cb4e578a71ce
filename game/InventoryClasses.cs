/*
 * Declares enums for ammunition units and weapon fire modes, with none as fire mode's default
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public enum Ammo {Magazines,Bullets}
public enum fireMode { none, semi, auto, burst, launcher}

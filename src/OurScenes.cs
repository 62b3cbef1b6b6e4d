/*
 * Scene identifiers, with None first so the default is None.
 */
using UnityEngine;

public enum OurScenes
{
    None,
    Intro,
    Main,
    Play,
    Start
}

/*
 * Asset that holds an icon, a title and sections of heading, text and link fields.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;

    public bool loadedLayout;
    public float iconMaxWidth = 128;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}

/*
 * A ScriptableObject that holds an icon, a title, a loaded-layout flag and serializable sections,
 * each with a heading, text, link text and url.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}

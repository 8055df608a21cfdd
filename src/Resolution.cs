/*
 * A serializable width and height pair used for the options resolution list.
 */
using System;

[Serializable]
public class Resolution
{
    public int width;
    public int height;

    public Resolution(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}

/*
 * Serializable settings records: a weather entry with textures, window colour, cloud tiling,
 * objects and light factors, a name with an hour, and a city string.
 */
using UnityEngine;

[System.Serializable]
public class Weather : ClassWithName
{

    public string altName;
    public Texture[] tex;
    public float aChannel;
    public Color colorWindow = Color.white;
    public Vector2 tilingCloud = new Vector2(1, 1);
    public GameObject[] objs;
    public float lightCoof = 1;
    public float dirMinus;
    public Vector2 speed;

}

[System.Serializable]
public class CurrentWeather : ClassWithName
{

    public int hour;

}

[System.Serializable]
public class LoadCity
{

    public string city;

}

/*
 * Serializable data classes: a base holding a string name, a subclass adding a name number, a
 * time-of-day record of lights, intensities, hours, colours, objects and window material, and a
 * small standalone record.
 */
using UnityEngine;

[System.Serializable]
public class ClassWithName{

        public string name;

}

[System.Serializable]
public class ClassWithNameNum : ClassWithName{

        public int nameNum;

}

[System.Serializable]
public class Times : ClassWithName{

        public Light[] lights;
        public Vector2[] intensity;
        public Vector2 hours;
        public Color dirLight;
        public GameObject[] objs;
        public Color winColor;
        public Material winMaterial;
        public Color guiColor;
        public string startTime;

}

[System.Serializable]
public class Item{
        public bool s;
        public bool o;
        public double t;
}

using System;
using UnityEngine;
[Serializable]
public class RestoreScript : MonoBehaviour
{
    public static float[] Restore(float[] v, int num)
    {
        if (v == null) v = new float[num];
        if (v.Length < num)
        {
            float[] old = v;
            v = new float[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = 0;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored float");
        }
        return v;
    }

    public static double[] Restore(double[] v, int num)
    {
        if (v == null) v = new double[num];
        if (v.Length < num)
        {
            double[] old = v;
            v = new double[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = 0;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored double");
        }
        return v;
    }

    public static int[] Restore(int[] v, int num)
    {
        if (v == null) v = new int[num];
        if (v.Length < num)
        {
            int[] old = v;
            v = new int[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = 0;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored int");
        }
        return v;
    }

    public static bool[] Restore(bool[] v, int num)
    {
        if (v == null) v = new bool[num];
        if (v.Length < num)
        {
            bool[] old = v;
            v = new bool[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = false;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored boolean");
        }
        return v;
    }

    public static ShopSave[] Restore(ShopSave[] v, int num)
    {
        if (v == null) v = new ShopSave[0];
        if (v.Length < num)
        {
            ShopSave[] old = v;
            v = new ShopSave[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = new ShopSave();
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored ShopSave");
        }
        return v;
    }

    public static GameSave[] Restore(GameSave[] v, int num)
    {
        if (v == null) v = new GameSave[0];
        if (v.Length < num)
        {
            GameSave[] old = v;
            v = new GameSave[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = new GameSave();
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored GameSave");
        }
        return v;
    }

    public static Item[] Restore(Item[] v, int num)
    {
        if (v == null) v = new Item[0];
        if (v.Length < num)
        {
            Item[] old = v;
            v = new Item[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = new Item();
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored Item");
        }
        return v;
    }

    public static AnimalClass[] Restore(AnimalClass[] v, int num)
    {
        if (v == null) v = new AnimalClass[0];
        if (v.Length < num)
        {
            AnimalClass[] old = v;
            v = new AnimalClass[num];
            for (int index = 0; index < num; index++)
            {
                v[index] = new AnimalClass();
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored AnimalClass");
        }
        return v;
    }
}

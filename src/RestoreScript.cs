/*
 * Static overloads that make sure an array read from a save holds at least length entries, keeping
 * its existing entries and padding the rest, so code indexing up to length-1 finds an element. An
 * array that is already long enough is returned unchanged and is never truncated. A grown array is
 * a new object, so callers must store the return value.
 */
using System;
using UnityEngine;
[Serializable]
public class RestoreScript : MonoBehaviour
{
    public static float[] Restore(float[] v, int length)
    {
        // A null value-type array becomes a fresh zeroed array of the full length, which skips the
        // padding branch and its log.
        if (v == null) v = new float[length];
        if (v.Length < length)
        {
            float[] old = v;
            v = new float[length];
            // Example: {3, 7} with length 4 becomes {3, 7, 0, 0}; the explicit zero is already the
            // array default.
            for (int index = 0; index < length; index++)
            {
                v[index] = 0;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored float");
        }
        return v;
    }

    public static double[] Restore(double[] v, int length)
    {
        if (v == null) v = new double[length];
        if (v.Length < length)
        {
            double[] old = v;
            v = new double[length];
            for (int index = 0; index < length; index++)
            {
                v[index] = 0;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored double");
        }
        return v;
    }

    public static int[] Restore(int[] v, int length)
    {
        if (v == null) v = new int[length];
        if (v.Length < length)
        {
            int[] old = v;
            v = new int[length];
            for (int index = 0; index < length; index++)
            {
                v[index] = 0;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored int");
        }
        return v;
    }

    public static bool[] Restore(bool[] v, int length)
    {
        if (v == null) v = new bool[length];
        if (v.Length < length)
        {
            bool[] old = v;
            v = new bool[length];
            for (int index = 0; index < length; index++)
            {
                v[index] = false;
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored boolean");
        }
        return v;
    }

    public static ShopSave[] Restore(ShopSave[] v, int length)
    {
        // For reference types a null array is treated as empty, so every slot gets a new ShopSave
        // and the log runs whenever length is above zero.
        if (v == null) v = new ShopSave[0];
        if (v.Length < length)
        {
            ShopSave[] old = v;
            v = new ShopSave[length];
            for (int index = 0; index < length; index++)
            {
                v[index] = new ShopSave();
                // Slots within the old length take the old reference, even a null one, so only
                // slots past it keep the fresh instance.
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored ShopSave");
        }
        return v;
    }

    public static GameSave[] Restore(GameSave[] v, int length)
    {
        // GameSave arrays follow the same growth rule as ShopSave.
        if (v == null) v = new GameSave[0];
        if (v.Length < length)
        {
            GameSave[] old = v;
            v = new GameSave[length];
            for (int index = 0; index < length; index++)
            {
                v[index] = new GameSave();
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored GameSave");
        }
        return v;
    }

    public static Item[] Restore(Item[] v, int length)
    {
        if (v == null) v = new Item[0];
        if (v.Length < length)
        {
            Item[] old = v;
            v = new Item[length];
            for (int index = 0; index < length; index++)
            {
                v[index] = new Item();
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored Item");
        }
        return v;
    }

    public static AnimalClass[] Restore(AnimalClass[] v, int length)
    {
        // AnimalClass arrays follow the same rule; existing animals are kept by reference, not
        // copied.
        if (v == null) v = new AnimalClass[0];
        if (v.Length < length)
        {
            AnimalClass[] old = v;
            v = new AnimalClass[length];
            for (int index = 0; index < length; index++)
            {
                v[index] = new AnimalClass();
                if (index < old.Length) v[index] = old[index];
            }
            Debug.Log("Restored AnimalClass");
        }
        return v;
    }
}

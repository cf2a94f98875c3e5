/*
 * Gives every power-of-two tile value a material from the inspector list, built once in Awake and
 * reached through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
    public static MaterialManager Instance { get; private set; }
    public List<Material> materials;
    private Dictionary<int, Material> hashed;

    private void Awake()
    {
        Instance = this;
        hashed = new Dictionary<int, Material>();
        int val = 2;
        int i = 0;

        // Keys run 2 to 131072, the largest tile a 4x4 board can reach; with three materials, 16
        // gets index 3 % 3 = 0 and the colours repeat.
        while (val <= 131072)
        {
            hashed.Add(val, materials[i % materials.Count]);
            val *= 2;
            i++;
        }
    }

    public Material GetMaterial(int tileValue)
    {
        return hashed[tileValue];
    }

    private void OnDestroy()
    {
        materials.Clear();
        hashed.Clear();
        materials = null;
        hashed = null;
        Instance = null;
    }
}

/*
 * Sways every renderer using the shared material by oscillating its height amplitude.
 */
using UnityEngine;

public class TrWind : MonoBehaviour
{
    [Header("Simple wind (hdrp only)")]
    public Material SharedMaterial;

    public float Power;

    void Start()
    {
    }

    void FixedUpdate()
    {
        // Sine of time times pi repeats every 2 seconds, swinging between -Power and +Power.
        SharedMaterial.SetFloat("_HeightAmplitude", Power * Mathf.Sin(Time.time * Mathf.PI));
    }
}

/*
 * Turns each Layer enum value into a one-bit mask for physics queries that should hit only that
 * layer; for example Block, layer 9, becomes 1 << 9 = 512.
 */
using UnityEngine;

public static class LayerMasks
{
    public static readonly LayerMask Default = 1 << (int)Layer.Default;
    public static readonly LayerMask TransparentFX = 1 << (int)Layer.TransparentFX;
    public static readonly LayerMask IgnoreRaycast = 1 << (int)Layer.IgnoreRaycast;
    public static readonly LayerMask Water = 1 << (int)Layer.Water;
    public static readonly LayerMask UI = 1 << (int)Layer.UI;
    public static readonly LayerMask Player = 1 << (int)Layer.Player;
    public static readonly LayerMask Block = 1 << (int)Layer.Block;
}

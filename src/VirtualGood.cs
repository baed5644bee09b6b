/*
 * A store item whose type is parsed from a tag string.
 */
using Enums;
using System;
using UnityEngine;

public class VirtualGood
{
    public VirtualGood(string name, string shortCode, int price, int tier, string type)
    {
        Name = name;
        ShortCode = shortCode;
        Price = price;
        Tier = tier;
        Type = GetTypeFromTag(type);
    }

    public string Name;
    public string ShortCode;
    public int Price;
    public int Tier;
    public VirtualGoodType Type;

    /// <summary>
    /// Matching is a case-insensitive substring test in the order car, hood, topper, wheel, and a
    /// later match overrides an earlier one, so "car wheel" gives Wheel; null or no match gives
    /// Unknown.
    /// </summary>
    private VirtualGoodType GetTypeFromTag(string tag)
    {
        VirtualGoodType type = VirtualGoodType.Unknown;
        if (tag == null) tag = string.Empty;
        if (tag.ToLower().Contains("car")) type = VirtualGoodType.Car;
        if (tag.ToLower().Contains("hood")) type = VirtualGoodType.Hood;
        if (tag.ToLower().Contains("topper")) type = VirtualGoodType.Topper;
        if (tag.ToLower().Contains("wheel")) type = VirtualGoodType.Wheel;

        return type;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SOLBEZOProductCategoryInfo
{
    //key
    public SOLBEZOProductCategory key;

    //all of the connection types that this device does not support
    public List<SOLBEZOConnectionType> unsupportedConnectionTypes;
    //all of the product categories that this device does not support
    public List<SOLBEZOProductCategory> unsupportedProductCategories;

    
    public int inputRoleDominance = 1;

    public SOLBEZOProductCategoryInfo(SOLBEZOProductCategory productCategory)
    {
        key = productCategory;
    }
    
    /// <summary>
    /// Equality compares only the key, so two infos for the same category are equal regardless of
    /// their lists or dominance.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        var solbezoObj = obj as SOLBEZOProductCategoryInfo;

        if (solbezoObj == null)
        {
            return false;
        }

        return key == solbezoObj.key;
    }

    public override int GetHashCode()
    {
        // The hash is per reference, not per key, so equal objects can hash differently and
        // hash-based lookups by key will miss.
        return base.GetHashCode();
    }

}

[Serializable]
public class SOLBEZOProductTypeInfo
{
    //key
    public SOLBEZOProductType key;

    //the name to display on the popup when you first connect
    public string deviceName;

    // the category this device belongs to ie Wheel, Stick, Strum, etc.
    public SOLBEZOProductCategory productCategory;
    
    public Sprite deviceIcon;

    public Sprite deviceConnectedIcon;

    public SOLBEZOProductTypeInfo(SOLBEZOProductType productType)
    {
        key = productType;
    }

    /// <summary>
    /// Equality compares only the key; name, category and icons are ignored.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        var solbezoObj = obj as SOLBEZOProductTypeInfo;

        if (solbezoObj == null)
        {
            return false;
        }

        return key == solbezoObj.key;
    }

    public override int GetHashCode()
    {
        // Same as the category info: the hash is per reference while equality is per key.
        return base.GetHashCode();
    }

}

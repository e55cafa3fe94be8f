/*
 * List entry pairing a product category and device role with that combination's prefab set.
 */
using System;

[Serializable]
public class ProductCategoryUIPrefabsListEntry
{
  public SOLBEZOProductCategory key;
  public SOLBEZODeviceRole deviceRole;
  public ProductCategoryUIPrefabs productCategoryUIPrefabs;

  public ProductCategoryUIPrefabsListEntry(SOLBEZOProductCategory productCategory, SOLBEZODeviceRole _deviceRole)
  {
    key = productCategory;
    // productCategoryUIPrefabs is left unassigned here.
    deviceRole = _deviceRole;
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
    {
      return false;
    }

    var s = obj as ProductCategoryUIPrefabsListEntry;

    if (s == null)
    {
      return false;
    }

    // Equality looks only at category and role, not at the prefab set.
    return key == s.key && deviceRole == s.deviceRole;
  }

  public override int GetHashCode()
  {
    return base.GetHashCode();
  }
}

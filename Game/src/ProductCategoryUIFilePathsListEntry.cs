/*
 * List entry pairing a product category and device role with their file-path registry.
 */
using System;

[Serializable]
public class ProductCategoryUIFilePathsListEntry
{
  public SOLBEZOProductCategory key;
  public SOLBEZODeviceRole deviceRole;
  public ProductCategoryUIFilePaths productCategoryUIFilePaths;

  public ProductCategoryUIFilePathsListEntry(SOLBEZOProductCategory productCategory, SOLBEZODeviceRole _deviceRole)
  {
    key = productCategory;
    deviceRole = _deviceRole;
    // Starts with a new registry object whose wrapper list is still null.
    productCategoryUIFilePaths = new ProductCategoryUIFilePaths();
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
    {
      return false;
    }

    var s = obj as ProductCategoryUIFilePathsListEntry;

    if (s == null)
    {
      return false;
    }

    // Two entries are equal when category and role match; the attached file paths are ignored.
    return key == s.key && deviceRole == s.deviceRole;
  }
}

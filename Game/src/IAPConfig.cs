using System.Collections.Generic;

// The product catalogue read from the pricing map: the pass items of this platform's price
// grouping, which the store sells, and the premium items of the premium editions. Lookups that
// find nothing return null (PassType.None for GetProductPassType).
public class IAPConfig
{
	protected readonly IAPPricingMap _pricingMap;

	protected static IAPConfig _singleton;

	public IAPConfig(IAPPricingMap pricingMap)
	{
		_pricingMap = pricingMap;
		_singleton = this;
	}

	// The grouping's items in its fixed order, unassigned slots left out. The store registers
	// these and checks a receipt for each.
	public List<IAPStoreItem> GetProductsList()
	{
		IAPPriceGrouping grouping = _pricingMap.GetPriceGrouping();
		List<IAPStoreItem> products = grouping != null ? grouping.GetItemsList() : new List<IAPStoreItem>();
		products.RemoveAll(item => item == null);
		return products;
	}

	public IAPStoreItem GetProduct(PassType passType)
	{
		return GetAllProducts().Find(item => item.passType == passType);
	}

	public IAPStoreItem GetProductById(string productId)
	{
		return GetAllProducts().Find(item => item.GetId() == productId);
	}

	public PassType GetProductPassType(string productId)
	{
		IAPStoreItem product = GetProductById(productId);
		return product != null ? product.passType : PassType.None;
	}

	// The premium item of this edition (X1, Apple TV, Mac App Store or Steam); null on others.
	public IAPStoreItem GetPremiumProduct()
	{
		PassType premiumPassType = PassType.None;
		if (SOLBEZO.IsValidSteamBuild())
		{
			premiumPassType = PassType.PremiumSteam;
		}
		else if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.X1)
		{
			premiumPassType = PassType.PremiumX1;
		}
		else if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.AppleTV)
		{
			premiumPassType = PassType.PremiumAppleTVAppStore;
		}
		else if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.MacApple)
		{
			premiumPassType = PassType.PremiumMacAppStore;
		}

		return premiumPassType == PassType.None ? null : _pricingMap.GetPremiumIAPProduct(premiumPassType);
	}

	protected List<IAPStoreItem> GetAllProducts()
	{
		List<IAPStoreItem> products = GetProductsList();
		List<PassType> passTypes = EnumHelper.GetEnumAsList<PassType>();

		for (int i = 0; i < passTypes.Count; i++)
		{
			if (PassManager.IsPremiumPass(passTypes[i]))
			{
				IAPStoreItem premiumItem = _pricingMap.GetPremiumIAPProduct(passTypes[i]);
				if (premiumItem != null)
				{
					products.Add(premiumItem);
				}
			}
		}

		return products;
	}

	public static IAPConfig Singleton()
	{
		return _singleton;
	}
}

using System;
using UnityEngine.Purchasing;

/// <summary>
/// Stand in for any IAP controller.
/// This abstracts implementation away from other classes in the project, but keeps them
/// dependent on this class as the single interface for IAP.
/// </summary>
public class IAPProxy : IIAPController
{
    private readonly IIAPController _controller;
    protected static IAPProxy _singleton;

	public event Action<IAPStoreInitResult> OnStoreInitialized;
	public event Action<PurchaseEventArgs, DateTime?> OnProcessPurchase;
	public event Action<string, IAPPurchaseFailureReason> OnPurchaseFailedEvent;

	/// <summary>
	/// The proxy only forwards to the wrapped controller and re-raises its events, so its own
	/// events fire only after this constructor has subscribed to them.
	/// </summary>
	public IAPProxy(IIAPController controller)
	{
        if( controller == null )
        {
            throw new ArgumentException( "IAP controller is null" );
        }

		_controller = controller;
		_controller.OnStoreInitialized += OnStoreInit;
		_controller.OnProcessPurchase += HandleProcessPurchase;
		_controller.OnPurchaseFailedEvent += HandlePurchaseFailedEvent;
	}

    /// <summary>
    /// Singleton() stays null until this runs, which lets construction and global registration
    /// happen at different points in startup.
    /// </summary>
    public IAPProxy Init()
    {
        _singleton = this;
        return this;
    }

	public string GetPrice(PassType productType) 
	{
		return _controller.GetPrice(productType);
	}

	public bool HasActivePurchase()
	{
		return _controller.HasActivePurchase();
	}

	public IAPActiveProduct GetLastActiveProduct() 
	{
		return _controller.GetLastActiveProduct();
	}

    public void Purchase(PassType productType, Action<IAPResult> result)
    {
        _controller.Purchase(productType, result);
    }

	public void Restore(Action<IAPResult> result) 
	{
		_controller.Restore(result);
	}

	public bool IsStoreInitialized()
	{
		return _controller.IsStoreInitialized();
	}

	public IAPStoreInitResult GetStoreInitState() 
	{
		return _controller.GetStoreInitState();
	}

	private void OnStoreInit(IAPStoreInitResult storeInitResult)
	{
		// Each of these handlers re-raises to the proxy's subscribers; with no subscribers the
		// event is dropped without error.
		OnStoreInitialized.SafeInvoke(storeInitResult);
	}

	private void HandleProcessPurchase(PurchaseEventArgs args, DateTime? dateTime)
	{
		if (OnProcessPurchase != null)
		{
			OnProcessPurchase(args, dateTime);
		}
	}

	private void HandlePurchaseFailedEvent(string productId, IAPPurchaseFailureReason failureReason)
	{
		if (OnPurchaseFailedEvent != null)
		{
			OnPurchaseFailedEvent(productId, failureReason);
		}
	}

    /// <summary>
    /// Splitting initialization and singleton initialization into two separate steps is definitely weird, but this is necessary to fix init order dependency issues.
    /// DO NOT use this singleton until after Init() has been run!
    /// </summary>
    /// <returns>The IAP proxy singleton.</returns>
    public static IAPProxy Singleton()
    {
        return _singleton;
    }
}

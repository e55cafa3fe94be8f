using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// One saved pass receipt in the IAP debug menu: its pass type, purchase date and transaction, the
// time it has left by the anti-cheat clock, and a button that deletes it from the device. It shows
// the receipt but cannot change it, so it cannot lengthen a pass.
public class DebugPassSaveDataWidget : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected TextMeshProUGUI _passTypeText;
    [SerializeField] protected TextMeshProUGUI _receiptText;
    [SerializeField] protected TextMeshProUGUI _timeRemainingText;
    [SerializeField] protected Button _deleteButton;

    protected PassType _passType;
    protected CustomReceipt _customReceipt;

    public Action<DebugPassSaveDataWidget> OnDeleted = delegate { };
    public Action OnSetDirty = delegate { };

    public void Init(PassType passType, CustomReceipt customReceipt)
    {
        _passType = passType;
        _customReceipt = customReceipt;

        _passTypeText.text = PassManager.GetPassTypeString(passType);
        _receiptText.text = string.Format("Purchased: {0}\nTransaction: {1}", customReceipt.purchaseDate, customReceipt.transactionID);
        _deleteButton.onClick.AddListener(DeletePassFromDevice);

        RefreshVisuals();
    }

    // Run again after the receipts or the fake clock changed.
    public void RefreshVisuals()
    {
        IAPStoreItem product = IAPConfig.Singleton().GetProduct(_passType);
        if (_passType == PassType.Lifetime || product == null)
        {
            _timeRemainingText.text = product == null ? "Not in the store config" : "Never expires";
            return;
        }

        TimeSpan timeRemaining = new IAPActiveProduct(product, _customReceipt.GetPurchaseDate(), _passType, _customReceipt.transactionID).GetTimeRemaining();
        _timeRemainingText.text = timeRemaining > TimeSpan.Zero
            ? string.Format("{0}d {1}h {2}m left", timeRemaining.Days, timeRemaining.Hours, timeRemaining.Minutes)
            : "Expired";
    }

    // The owner removes this widget when told it was deleted.
    public void DeletePassFromDevice()
    {
        _deleteButton.onClick.RemoveListener(DeletePassFromDevice);
        ReceiptSaver.Clear(_passType);
        OnDeleted(this);
    }
}

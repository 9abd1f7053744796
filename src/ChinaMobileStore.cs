/*
 * Handles purchases by checking the loader's result, mapping the product id to a China Mobile id,
 * starting the SDK purchase and marking the state machine in progress. ChinaMobile raises its
 * success event with the id it was given, which is the China Mobile id, so PurchaseSuccessEvent
 * maps that id back before calling OnPurchaseSuccessful. Failure and cancel events go straight to
 * the base handlers.
 */
using UnityEngine;

public class ChinaMobileStore : OnlineStoreBase
{
    public override void Purchase(string productID)
    {
        if (ProductLoader.response == ProductLoader.ResponseType.Failed)
        {
            m_StateMachine.SetState((int)IAPStateMachine.State.PurchaseFailed);
            return;
        }
        
        if (ChinaMobile.CanMakePayments())
        {
            string chinaId;
            
            // When no mapping exists, no purchase starts and the state is left unchanged.
            if(ChinaMobileProductLoader.ProductIdToChinaId(productID, out chinaId))
            {
                Debug.Log("MAPPED " + productID + " to " + chinaId);
                ChinaMobile.PurchaseProduct(chinaId);
                m_StateMachine.SetState((int)IAPStateMachine.State.PurchaseInProgress);
            }
        }
        else
        {
            m_StateMachine.SetState((int)IAPStateMachine.State.ParentalMode);
        }
    }
    
    protected override void SubscribeToStoreEvents()
    {
        ChinaMobile.purchaseSuccessfulEvent += PurchaseSuccessEvent;
        ChinaMobile.purchaseFailedEvent += OnPurchaseFailed;
        ChinaMobile.purchaseCancelledEvent += OnPurchaseCancelled;
    }

    protected override void UnsubscribeFromStoreEvents()
    {
        ChinaMobile.purchaseSuccessfulEvent -= PurchaseSuccessEvent;
        ChinaMobile.purchaseFailedEvent -= OnPurchaseFailed;
        ChinaMobile.purchaseCancelledEvent -= OnPurchaseCancelled;
    }
    
    /// <summary>
    /// An id that cannot be mapped back is only logged, with no state change or success callback.
    /// </summary>
    public void PurchaseSuccessEvent(string chinaId, int quantity)
    {
        
        string productId;
        
        if(ChinaMobileProductLoader.ChinaIdToProductId(chinaId, out productId))
        {
            Debug.Log("purchasedItemSuccessEvent: " + productId + "(china id: " + chinaId + ")");
            OnPurchaseSuccessful(productId, quantity);
        }
        else
        {
            Debug.Log("Could not find productId from china id: " + chinaId);
        }
    }
}

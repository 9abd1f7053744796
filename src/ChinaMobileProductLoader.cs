/*
 * Loads product details from product_info.json in streaming assets, pushes each product's title,
 * description and price into the inventory, and records a map from product id to the China Mobile
 * id. LoadProducts starts the file coroutine and then starts ChinaMobile init without waiting for
 * it. Both the end of the file load and the SDK's initialised event report through
 * OnProductListRecieve, so it can be called twice. The static lookups let ChinaMobileStore
 * translate ids in both directions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class ChinaMobileProductLoader : ProductLoader
{
    /// <summary>
    /// Product id to China Mobile id. It is shared by all instances and replaced on each
    /// LoadProducts call, and it stays null until the first call.
    /// </summary>
    static Dictionary<string, string> m_ChinaIds;
    
    protected override void SubscribeToStoreEvents()
    {
        ChinaMobile.initialisedEvent += OnProductListRecieve;
    }
    
    protected override void UnsubscribeToStoreEvents()
    {
        ChinaMobile.initialisedEvent -= OnProductListRecieve;
    }
    
    protected override void LoadProducts(IList<string> productIds)
    {
        Debug.Log("China Mobile: loading productcs...");
        m_ChinaIds = new Dictionary<string, string>();
        // StartCoroutine runs LoadFile only up to its first yield, so ChinaMobile.Init is called
        // while the file is usually still loading.
        StartCoroutine(LoadFile(productIds));
        ChinaMobile.Init ();
        Debug.Log("China Mobile: called init...");
    }
    
    IEnumerator LoadFile(IList<string> productIds)
    {
        string path = Path.Combine(Application.streamingAssetsPath, "product_info.json");
        // The key's first removeString.Length characters are cut off without checking that they
        // match, so "coza.daltetec.soccermoves.ball" becomes "ball". A key shorter than the prefix
        // throws ArgumentOutOfRangeException.
        string removeString = "coza.daltetec.soccermoves.";
        
        if(!path.Contains("://"))
            path = "file://" + path;
        
        Debug.Log(path);
 
        WWW www = new WWW( path );
        
        // Yields once per frame until the request finishes.
        while( !www.isDone )
            yield return null;
        
        if( www.error == null )
        {
            IDictionary products = (IDictionary)AmazonCommon.MiniJSON.jsonDecode( www.text );
            www.Dispose();
            
            foreach ( DictionaryEntry entry in products )
            {
                IDictionary details = (IDictionary)products[entry.Key];
                
                string productId = (((string)entry.Key).Remove(0, removeString.Length));                
                string chinaId = details["id"].ToString();
                string title = details["title"].ToString();
                string description = details["description"].ToString();
                string price = details["price"].ToString();
                string formattedPrice = details["price"].ToString();
                
                InventoryCommon.instance.UpdateItem(productId, title, description, price, formattedPrice);
                
                // Add throws on a duplicate key, which happens when two JSON keys leave the same
                // id after the prefix is cut.
                m_ChinaIds.Add(productId, chinaId);
                
                Debug.Log("Adding map from " + productId + " -> " + chinaId);
            }
            
            // Success is reported only for two or more entries, so a file with one product reports
            // false.
            OnProductListRecieve(products.Count > 1);
        }
        else
        {
            Debug.LogWarning(www.error);
            www.Dispose();
            OnProductListRecieve(false);
        }
    }
    
    protected override ICloudStore CreatePlatformStore()
    {
        Debug.Log("Creating CHINAMOBILE store");
        return new ChinaMobileStore();
    }
    
    public static bool ProductIdToChinaId(string productId, out string chinaId)
    {
        Debug.Log("Trying to find china id for " + productId);
        return m_ChinaIds.TryGetValue(productId, out chinaId);
    }
    
    public static bool ChinaIdToProductId(string chinaId, out string productId)
    {
        // Linear search by value that takes the first match. With no match the default pair's null
        // key makes the result false.
        productId = m_ChinaIds.FirstOrDefault(x => x.Value == chinaId).Key;
        return !string.IsNullOrEmpty(productId);
    }
}

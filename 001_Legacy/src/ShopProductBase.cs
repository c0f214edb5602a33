/*
 * Base for shop products: init registers on_attempt_purchase with DefaultCallbackRegistry under
 * the serialized callback name, then calls refresh_named_values, an empty hook for subclasses.
 * Subclasses supply awarding and purchase handling.
 */
using UnityEngine;

public abstract class ShopProductBase : MonoBehaviour
{
    [SerializeField] private ShopProductType m_shop_product_type;
    [SerializeField] private string          m_on_purchase_callback_name;

    public ShopProductType ShopProductType
    {
        get { return m_shop_product_type; }
    }

    public virtual void init()
    {
        DefaultCallbackRegistry.Instance.register_callback(m_on_purchase_callback_name, on_attempt_purchase);

        refresh_named_values();
    }

    public virtual void refresh_named_values()
    {
    }

    public abstract void award_product();
    public abstract void on_attempt_purchase(int index, GameObject button);
}

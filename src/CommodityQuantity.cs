/*
 * Pairs a commodity with an amount, the serializable form for starting and saved cargo.
 */
using System;

[Serializable]
public struct CommodityQuantity {
    public Commodity commodity;
    public int quantity;

    public CommodityQuantity(Commodity commodity, int quantity) {
        this.commodity = commodity;
        this.quantity = quantity;
    }
}

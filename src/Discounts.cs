/*
 * The current sale of the market: the goods on sale with their percentages, and the seconds left.
 */
using System.Collections.Generic;

public class Discounts
{
    public class Sale
    {
        public List<SaleItem> items;
        public int seconds_left;
    }

    public class SaleItem
    {
        public string name;
        public int discount;
    }

    public Sale current;
}

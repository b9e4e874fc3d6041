// The unlock price's unit (column 11 of the data tables): 0 gold coins, 1 diamonds.
public enum EuCurrencyUnit
{
}

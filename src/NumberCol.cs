using System;
using System.Globalization;

/// <summary>
/// Short number display: below 1000 as it is, else one unit with at most two decimals (1500 is
/// 1.5K).
/// </summary>
public class NumberCol : Singleton<NumberCol>
{
    private string[] units;

    protected override void Init()
    {
        units = new string[] { "", "K", "M", "B", "T", "Qa", "Qi" };
    }

    protected override void UnInit()
    {
        units = null;
    }

    public string NumberFormat(ulong number)
    {
        if (number < 1000)
        {
            return number.ToString();
        }
        int unit = 0;
        decimal value = number;
        while (value >= 1000)
        {
            value /= 1000;
            unit++;
        }
        // Decimal keeps the division exact, so the decimals are cut, never rounded up.
        return (Math.Floor(value * 100) / 100).ToString("0.##", CultureInfo.InvariantCulture) + units[unit];
    }
}

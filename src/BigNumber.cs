/*
 * A number with a double mantissa and a long decimal exponent, so values run far past what a double
 * holds (all-time mana reaches numbers like 5e1011). Mantissa and exponent are always normalised,
 * 1 <= |mantissa| < 10, and zero is 0 with exponent 0. A value below 1e301 also keeps its plain
 * double, and arithmetic between such values is plain double arithmetic, so whole numbers stay
 * whole and counters compare exactly; only beyond that do mantissa and exponent carry the value.
 * Instances never change: every operator and method returns a new BigNumber, so fields sharing
 * one instance never change behind each other's back. Texts are read and written with the
 * invariant culture, as "1.25", "1E+20" or "5e1011".
 */
using System;
using System.Globalization;

[Newtonsoft.Json.JsonConverter(typeof(BigNumberConverter))]
public class BigNumber
{
    /// <summary>
    /// Largest exponent still kept as a plain double.
    /// </summary>
    const long DoubleLimit = 300;
    /// <summary>
    /// Two addends further apart than this many powers of ten leave the larger one unchanged.
    /// </summary>
    const long MaxPrecision = 17;

    /// <summary>
    /// Exact powers of ten, 10^0 to 10^22. Declared before One, which needs them.
    /// </summary>
    static double[] powers = CreatePowers();

    public static BigNumber One = new BigNumber(1);

    double mantissa;
    long exponent;
    /// <summary>
    /// The value as a double while exponent <= DoubleLimit; NaN above it.
    /// </summary>
    double number;

    /// <summary>
    /// Zero.
    /// </summary>
    public BigNumber()
    {
    }

    public BigNumber(int value)
    {
        SetDouble(value);
    }

    public BigNumber(long value)
    {
        SetDouble(value);
    }

    public BigNumber(ulong value)
    {
        SetDouble(value);
    }

    /// <summary>
    /// A float is read by its shortest text, so 0.45f becomes 0.45 and not 0.449999988.
    /// </summary>
    public BigNumber(float value)
    {
        if (float.IsNaN(value) || float.IsInfinity(value))
            SetDouble(value);
        else
            SetDouble(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
    }

    public BigNumber(double value)
    {
        SetDouble(value);
    }

    /// <summary>
    /// Reads "1e12", "1.25", "-3", "1E+20" or "5e1011". An empty text is 0.
    /// </summary>
    public BigNumber(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return;
        value = value.Trim();
        int e = value.IndexOfAny(new char[] { 'e', 'E' });
        if (e < 0)
        {
            SetDouble(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
            return;
        }
        long exp = long.Parse(value.Substring(e + 1), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        if (exp <= DoubleLimit)
        {
            SetDouble(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
            return;
        }
        Copy(Create(double.Parse(value.Substring(0, e), NumberStyles.Float, CultureInfo.InvariantCulture), exp));
    }

    public static implicit operator BigNumber(int value) { return new BigNumber(value); }
    public static implicit operator BigNumber(float value) { return new BigNumber(value); }
    public static implicit operator BigNumber(double value) { return new BigNumber(value); }
    public static implicit operator BigNumber(ulong value) { return new BigNumber(value); }
    public static explicit operator BigNumber(string value) { return new BigNumber(value); }

    /// <summary>
    /// Decimal exponent: 1234 gives 3, 0.05 gives -2, 0 gives 0.
    /// </summary>
    public int Exponent
    {
        get { return (int)exponent; }
    }

    bool Big
    {
        get { return exponent > DoubleLimit; }
    }

    // Only BigNumber operands are declared; int, long, float, double and ulong come in through the
    // implicit conversions, so there is always exactly one operator to pick.

    public static BigNumber operator +(BigNumber a, BigNumber b)
    {
        if (!a.Big && !b.Big)
        {
            double r = a.number + b.number;
            if (!double.IsInfinity(r) || !IsFinite(a.number) || !IsFinite(b.number))
                return new BigNumber(r);
        }
        if (!IsFinite(a.mantissa) || !IsFinite(b.mantissa))
            return new BigNumber(a.ToDouble() + b.ToDouble());
        if (a.mantissa == 0)
            return b;
        if (b.mantissa == 0)
            return a;
        if (a.exponent < b.exponent)
        {
            BigNumber t = a;
            a = b;
            b = t;
        }
        long diff = a.exponent - b.exponent;
        if (diff > MaxPrecision)
            return a;
        return Create(a.mantissa + Scale(b.mantissa, -diff), a.exponent);
    }

    public static BigNumber operator -(BigNumber a, BigNumber b)
    {
        return a + (-b);
    }

    public static BigNumber operator -(BigNumber a)
    {
        if (!a.Big)
            return new BigNumber(-a.number);
        return Create(-a.mantissa, a.exponent);
    }

    public static BigNumber operator *(BigNumber a, BigNumber b)
    {
        if (!a.Big && !b.Big)
        {
            double r = a.number * b.number;
            if (IsFinite(r) || !IsFinite(a.number) || !IsFinite(b.number))
                return new BigNumber(r);
        }
        return Create(a.mantissa * b.mantissa, a.exponent + b.exponent);
    }

    /// <summary>
    /// As with doubles, x / 0 is infinite and 0 / 0 is NaN.
    /// </summary>
    public static BigNumber operator /(BigNumber a, BigNumber b)
    {
        if (!a.Big && !b.Big)
        {
            double r = a.number / b.number;
            if (IsFinite(r) || !IsFinite(a.number) || !IsFinite(b.number))
                return new BigNumber(r);
        }
        return Create(a.mantissa / b.mantissa, a.exponent - b.exponent);
    }

    /// <summary>
    /// Two nulls are equal; null and a value are not.
    /// </summary>
    public static bool operator ==(BigNumber a, BigNumber b)
    {
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            return ReferenceEquals(a, null) && ReferenceEquals(b, null);
        if (a.Big || b.Big)
            return a.mantissa == b.mantissa && a.exponent == b.exponent;
        return a.number == b.number;
    }

    public static bool operator !=(BigNumber a, BigNumber b)
    {
        return !(a == b);
    }

    public static bool operator <(BigNumber a, BigNumber b)
    {
        if (!a.Big && !b.Big)
            return a.number < b.number;
        return Compare(a, b) < 0;
    }

    public static bool operator >(BigNumber a, BigNumber b)
    {
        if (!a.Big && !b.Big)
            return a.number > b.number;
        return Compare(a, b) > 0;
    }

    public static bool operator <=(BigNumber a, BigNumber b)
    {
        if (!a.Big && !b.Big)
            return a.number <= b.number;
        return Compare(a, b) <= 0;
    }

    public static bool operator >=(BigNumber a, BigNumber b)
    {
        if (!a.Big && !b.Big)
            return a.number >= b.number;
        return Compare(a, b) >= 0;
    }

    public override bool Equals(object obj)
    {
        BigNumber other = obj as BigNumber;
        return !ReferenceEquals(other, null) && this == other;
    }

    public override int GetHashCode()
    {
        if (Big)
            return mantissa.GetHashCode() ^ exponent.GetHashCode();
        return number.GetHashCode();
    }

    /// <summary>
    /// -1, 0 or 1; 0 also for null and NaN.
    /// </summary>
    public static int Sign(BigNumber value)
    {
        if (ReferenceEquals(value, null) || double.IsNaN(value.mantissa))
            return 0;
        return Math.Sign(value.mantissa);
    }

    public BigNumber Pow(double power)
    {
        if (!Big)
        {
            double r = Math.Pow(number, power);
            if (IsFinite(r) || !IsFinite(number) || number == 0)
                return new BigNumber(r);
        }
        double log = power * (Math.Log10(Math.Abs(mantissa)) + exponent);
        double e = Math.Floor(log);
        double m = Math.Pow(10, log - e);
        if (mantissa < 0)
        {
            // A negative base has a real power only for whole powers; odd ones keep the sign.
            if (power != Math.Floor(power))
                return new BigNumber(double.NaN);
            if (Math.Abs(power % 2) == 1)
                m = -m;
        }
        return Create(m, (long)e);
    }

    public BigNumber Sqrt()
    {
        if (!Big)
            return new BigNumber(Math.Sqrt(number));
        return Pow(0.5);
    }

    /// <summary>
    /// log10 of the value: 1e1011 gives 1011. 0 gives -infinity and a negative value NaN.
    /// </summary>
    public double Log10()
    {
        if (!Big)
            return Math.Log10(number);
        return Math.Log10(mantissa) + exponent;
    }

    /// <summary>
    /// Logarithm to the given base: 8 to base 2 gives 3.
    /// </summary>
    public double Log_a(double a)
    {
        return Log10() / Math.Log10(a);
    }

    /// <summary>
    /// Beyond 1e300 every digit the mantissa holds is above the decimal point, so the value is
    /// already whole.
    /// </summary>
    public BigNumber Floor()
    {
        if (!Big)
            return new BigNumber(Math.Floor(number));
        return this;
    }

    /// <summary>
    /// Normalises mantissa and exponent again; the value stays the same.
    /// </summary>
    public void Check()
    {
        if (Big)
            Copy(Create(mantissa, exponent));
        else
            SetDouble(number);
    }

    /// <summary>
    /// Values past double range give infinity with their sign.
    /// </summary>
    public double ToDouble()
    {
        if (!Big)
            return number;
        return mantissa > 0 ? double.PositiveInfinity : double.NegativeInfinity;
    }

    public float ToFloat()
    {
        return (float)ToDouble();
    }

    /// <summary>
    /// Drops the fraction (toward zero) and stops at the int range; NaN gives 0.
    /// </summary>
    public int ToInt()
    {
        double d = ToDouble();
        if (double.IsNaN(d))
            return 0;
        if (d >= int.MaxValue)
            return int.MaxValue;
        if (d <= int.MinValue)
            return int.MinValue;
        return (int)d;
    }

    /// <summary>
    /// Drops the fraction and stops at the ulong range; negative values and NaN give 0.
    /// </summary>
    public ulong ToUlong()
    {
        double d = ToDouble();
        if (double.IsNaN(d) || d <= 0)
            return 0;
        if (d >= ulong.MaxValue)
            return ulong.MaxValue;
        return (ulong)d;
    }

    /// <summary>
    /// Full precision text that the string constructor reads back to the same value: "1.25",
    /// "1E+20", "5e1011".
    /// </summary>
    public override string ToString()
    {
        if (!Big)
            return number.ToString("R", CultureInfo.InvariantCulture);
        return mantissa.ToString("R", CultureInfo.InvariantCulture) + "e" + exponent.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Below 1e6 the plain number with the decimals of fmt ("F0", "F1", "F2"): 1.25 gives "1.25"
    /// with "F2". From 1e6 up, a two-decimal mantissa and the exponent: 1234567 gives "1.23e6".
    /// Negative values lead with '-'.
    /// </summary>
    public string ToReadableString(string fmt = "F2")
    {
        if (!Big && (Math.Abs(number) < 1e6 || !IsFinite(number)))
        {
            string text = number.ToString(fmt, CultureInfo.InvariantCulture);
            // A small negative value rounded to nothing reads as "0.00", not "-0.00".
            if (text.StartsWith("-") && double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture) == 0)
                text = text.Substring(1);
            return text;
        }
        double m = mantissa;
        long e = exponent;
        string result = m.ToString("F2", CultureInfo.InvariantCulture);
        // 9.999 rounds up to "10.00"; it is shown as 1.00 of the next power instead.
        if (result == "10.00" || result == "-10.00")
        {
            m /= 10;
            e++;
            result = m.ToString("F2", CultureInfo.InvariantCulture);
        }
        return result + "e" + e.ToString(CultureInfo.InvariantCulture);
    }

    static double[] CreatePowers()
    {
        double[] result = new double[23];
        result[0] = 1;
        for (int i = 1; i < result.Length; i++)
            result[i] = result[i - 1] * 10;
        return result;
    }

    static bool IsFinite(double d)
    {
        return !double.IsNaN(d) && !double.IsInfinity(d);
    }

    /// <summary>
    /// d * 10^k, in steps that neither overflow nor lose the exact small powers.
    /// </summary>
    static double Scale(double d, long k)
    {
        while (k > 300)
        {
            d *= 1e300;
            k -= 300;
        }
        while (k < -300)
        {
            d /= 1e300;
            k += 300;
        }
        if (k >= 0)
            return d * (k < powers.Length ? powers[k] : Math.Pow(10, k));
        return d / (-k < powers.Length ? powers[-k] : Math.Pow(10, -k));
    }

    /// <summary>
    /// Sets the value from a double. NaN and infinities are kept as they are, in the mantissa.
    /// </summary>
    void SetDouble(double d)
    {
        if (d == 0)
        {
            // Also turns -0 into 0, so equal values hash alike.
            number = mantissa = 0;
            exponent = 0;
            return;
        }
        number = d;
        if (!IsFinite(d))
        {
            mantissa = d;
            exponent = 0;
            return;
        }
        exponent = (long)Math.Floor(Math.Log10(Math.Abs(d)));
        mantissa = Scale(d, -exponent);
        Normalise();
        if (Big)
            number = double.NaN;
    }

    /// <summary>
    /// Brings a mantissa just off the 1..10 range back into it.
    /// </summary>
    void Normalise()
    {
        if (Math.Abs(mantissa) >= 10)
        {
            mantissa /= 10;
            exponent++;
        }
        else if (Math.Abs(mantissa) < 1)
        {
            mantissa *= 10;
            exponent--;
        }
    }

    /// <summary>
    /// The value m * 10^e, normalised; it is held as a double again if it is small enough.
    /// </summary>
    static BigNumber Create(double m, long e)
    {
        if (m == 0 || !IsFinite(m))
            return new BigNumber(m);
        long k = (long)Math.Floor(Math.Log10(Math.Abs(m)));
        BigNumber result = new BigNumber();
        result.mantissa = Scale(m, -k);
        result.exponent = e + k;
        result.Normalise();
        if (!result.Big)
            return new BigNumber(Scale(result.mantissa, result.exponent));
        result.number = double.NaN;
        return result;
    }

    void Copy(BigNumber other)
    {
        mantissa = other.mantissa;
        exponent = other.exponent;
        number = other.number;
    }

    static int Compare(BigNumber a, BigNumber b)
    {
        if (!IsFinite(a.mantissa) || !IsFinite(b.mantissa))
            return a.ToDouble().CompareTo(b.ToDouble());
        int sa = Math.Sign(a.mantissa);
        int sb = Math.Sign(b.mantissa);
        if (sa != sb)
            return sa.CompareTo(sb);
        if (sa == 0)
            return 0;
        // For negative values the larger exponent is the smaller number.
        if (a.exponent != b.exponent)
            return a.exponent > b.exponent ? sa : -sa;
        return a.mantissa.CompareTo(b.mantissa);
    }
}

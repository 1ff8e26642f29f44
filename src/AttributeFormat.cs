/// <summary>
/// Plain holder of text fields describing one attribute's formatting.
/// </summary>
public class AttributeFormat
{
    public string Level;
    public string Description;
    public string Target;
    public string a;
    public string m;
    public string w;
    public string e;
    
}

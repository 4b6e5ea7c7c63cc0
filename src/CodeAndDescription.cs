/// <summary>
/// Holds a code and its description, set through the two-argument constructor or the settable
/// properties.
/// </summary>
public class CodeAndDescription
{
    public CodeAndDescription(string code, string description)
    {
        Code = code;
        Description = description;
    }

    public CodeAndDescription()
    {
    }

    public string Code { get; set; }

    public string Description { get; set; }
}

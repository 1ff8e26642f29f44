/// <summary>
/// Holds one public delegate field, null until assigned, whose type ConditionFactory declares.
/// </summary>
public class Condition
{
    public ConditionFactory.condition_function condition;
}

/*
 * Makes the conditions that upgrade data names (ConditionNames): condition_function is the check
 * a Condition holds.
 */
public class ConditionFactory
{
    public delegate bool condition_function(string parameter, string argument);
}

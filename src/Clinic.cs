/// <summary>
/// Club clinic; the club payload carries no clinic data yet.
/// </summary>
public class Clinic
{
}

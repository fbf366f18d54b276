namespace PrimeWebPlugin
{
    public class Class1
    {
    }
}

namespace SystemRequirementsTester
{
    public partial class App
    {
    }
}

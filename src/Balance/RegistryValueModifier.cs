namespace Dorlezo.Balance
{
    /// <summary>
    /// One factor that multiplies a registry value while it is applied.
    /// </summary>
    public class RegistryValueModifier
    {
        public RegistryValueModifier(float factor)
        {
            Factor = factor;
        }

        public float Factor { get; private set; }
    }
}

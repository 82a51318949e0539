// Stand-in for the mobile post-processing asset's MobilePostProcessingSingleton: the one instance,
// with no effects (there is no renderer).
public class MobilePostProcessingSingleton
{
    public static MobilePostProcessingSingleton Instance { get; } = new MobilePostProcessingSingleton();
}

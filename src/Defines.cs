#pragma warning disable 219
public class Defines
{
    public const string PREFAB_PATH = "Prefabs/";
}

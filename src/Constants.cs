public static class Constants
{
    // A placeholder id of the game's own; the published application id is not known here.
    public const string PACKAGE_NAME = "com.example.crazylevels";
}

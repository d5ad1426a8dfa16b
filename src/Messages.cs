namespace Messages
{
    public static class Action
    {
        public const string ChangeLayer = "ChangeLayer";
    }

    public static class Commands
    {
        public const string Show = "Show";
        public const string Hide = "Hide";
    }
}

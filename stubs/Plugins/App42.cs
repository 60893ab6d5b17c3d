// Placeholders for the App42 multiplayer client namespaces: Login.cs imports them and uses nothing from them.
namespace com.shephertz.app42.gaming.multiplayer.client { public static class Placeholder { } }
namespace com.shephertz.app42.gaming.multiplayer.client.command { public static class Placeholder { } }
namespace com.shephertz.app42.gaming.multiplayer.client.events { public static class Placeholder { } }
namespace com.shephertz.app42.gaming.multiplayer.client.listener { public static class Placeholder { } }

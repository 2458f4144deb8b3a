/// <summary>Handler with no argument, for CSPublicSubscribeSystem events published without args.</summary>
public delegate void MyAction();

/// <summary>Handler taking the first published argument.</summary>
public delegate void MyAction<T>(T arg);

using System;

public static class TypeExt
{
  /// <summary>
  /// Returns the first implemented interface equal to interfaceType, else null.
  /// </summary>
  public static Type GetInterface(this Type type, Type interfaceType){
    Type[] interfaces = type.GetInterfaces();
    foreach (Type t in interfaces)
    {
      if (interfaceType == t)
        return t;
      // Open generics match too: IEnumerable<> on List<int> returns IEnumerable<int>.
      if (t.IsGenericType && interfaceType == t.GetGenericTypeDefinition())
        return t;
    }
    return null;
  }
}

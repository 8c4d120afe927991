/*
 * Resolves property names and PropertyInfo objects from lambdas such as x => x.Name or () => Name,
 * and offers a name check compiled out of non-debug builds. Every overload funnels into one
 * GetProperty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;

namespace ObroRo.CSS.ToolBox
{
  public static class ReflectionHelper
  {
    /// <summary>
    /// Slow version of name verification.
    /// </summary>
    /// <param name="obj">Object this method is called from.</param>
    /// <param name="propertyName">CallerMemberName property with correct name.</param>
    public static void VerifyPropertyName(object obj, string propertyName)
    {
            _ = TypeDescriptor.GetProperties(obj)[propertyName];
    }

    /// <summary>
    /// Conditional("DEBUG") removes calls to this method, argument evaluation included, from
    /// callers compiled without DEBUG.
    /// </summary>
    [Conditional("DEBUG")]
    [DebuggerStepThrough]
    public static void DebugVerifyPropertyName(object obj, string propertyName)
    {
      VerifyPropertyName(obj, propertyName);
    }

    public static string GetPropertyName<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> expression)
    {
      return GetPropertyName(expression);
    }
    
    public static string GetPropertyName<TSource, TProperty>(Expression<Func<TSource, TProperty>> expression)
    {
      return GetProperty(expression).Name;
    }

    /// <summary>
    /// Form for () =&gt; Prop, read from a property of the calling instance.
    /// </summary>
    public static string GetPropertyName<TProperty>(Expression<Func<TProperty>> expression)
    {
      // Rebuilds the parameterless lambda as a one-argument lambda with an unused parameter so it
      // fits GetProperty; the body, such as this.Name, is kept as is.
      return GetProperty(Expression.Lambda<Func<object, TProperty>>(expression.Body, Expression.Parameter(typeof(object)))).Name;
    }

    public static PropertyInfo GetProperty<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> expression)
    {
      return GetProperty(expression);
    }
    
    public static PropertyInfo GetProperty<TSource, TProperty>(Expression<Func<TSource, TProperty>> expression)
    {
      // When TProperty is object, a value-type property such as x => x.Count arrives wrapped in a
      // Convert node, so that node is unwrapped first.
      MemberExpression member =
          expression.Body is UnaryExpression
              ? (expression.Body as UnaryExpression).Operand as MemberExpression
              : expression.Body as MemberExpression;

      // Fields and method calls throw ArgumentException; for x => x.A.B the last property, B, is
      // returned.
      if (member == null || !(member.Member is PropertyInfo))
      {
        throw new ArgumentException();
      }

      return (member.Member as PropertyInfo);
    }
  }
}

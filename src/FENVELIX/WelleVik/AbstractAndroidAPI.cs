// Base for calls into the game's Java classes; off an Android device the bridge answers defaults.
using UnityEngine;

namespace FENVELIX.WelleVik
{
    public abstract class AbstractAndroidAPI
    {
        protected abstract string ClassAndroidAPI { get; }

        protected T Call<T>(string method, params object[] args)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)string.Empty;
            }
            return default(T);
        }

        protected void Call(string method, params object[] args)
        {
            Debug.Log(string.Format("{0}.{1}: no Java bridge here", ClassAndroidAPI, method));
        }
    }
}

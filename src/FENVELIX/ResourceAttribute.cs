/*
 * Class attribute carrying an optional name and two flags; IsDontDestroy starts true,
 * IsChildOfUIRoot false, and the parameterless constructor leaves the name empty.
 */
using System;

namespace FENVELIX
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ResourceAttribute : System.Attribute
    {
        public bool IsChildOfUIRoot;
        public bool IsDontDestroy = true;
		private string _name;
		public ResourceAttribute() {
			_name = string.Empty;
		}
		public ResourceAttribute(string name) {
			_name = name;
		}
		public string Name
		{
			get
			{
				return _name;
			}
		}
    }
}

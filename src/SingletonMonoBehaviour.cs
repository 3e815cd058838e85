/*
 * Base for components with one shared instance, found in the scene or created on demand; Awake
 * destroys any duplicate component.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;


	public static T Instance
	{
		get
		{
			if( instance == null )
			{
				instance = (T)FindObjectOfType( typeof(T) );
				
				if( instance == null )
				{
					// AddComponent runs the new component's Awake, whose CheckInstance re-enters
					// this getter and stores the new component, which is then returned.
					var obj = new GameObject( typeof( T ).ToString() );
					obj.AddComponent<T>();
				}
			}
			return instance;
		}
	}

	
	protected void Awake()
	{
		if( CheckInstance() )
		{
			Init();
		}
	}
	
	protected virtual void Init()
	{
		
	}

	
	protected bool CheckInstance()
	{
		if( this == Instance )
		{
			return true;
		}
		else
		{
			// A duplicate loses only this component, not its GameObject.
			Destroy(this);
			return false;
		}
	}
}

/*
 * Keeps one T per closed generic type, created by Activator.CreateInstance, so T needs a
 * parameterless constructor.
 */
using System;

public class SingletonTable<T>
{
    protected SingletonTable(){
		
	}
	protected static readonly T ms_instance = Activator.CreateInstance<T>();

	public static T Instance {
		get {
			return ms_instance;
		}
	}
}

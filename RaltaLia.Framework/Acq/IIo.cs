using System;

namespace RaltaLia.Acq
{
	/// <summary>
	/// Reads and writes the values of a unit by id.
	/// </summary>
	public interface IIo
	{
		void Write(object param, object data);
		object Read(object data);
	}

	/// <summary>
	/// Creates the objects of an acquisition component and keeps the shared ones.
	/// </summary>
	public interface IFactory
	{
		object CreateInstance(Type interfaceType, object[] args);
		object GetInstanceOf(Type type);
	}
}

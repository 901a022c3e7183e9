using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// This class contains methods that are used to manage general unitary handling.
	/// </summary>
	[DataContract(IsReference = true)]
	public abstract class LantavoUnitaryPropertiesHelpers
	{
		/// <summary>
		/// The type is abstract and has only static members.
		/// </summary>
		protected LantavoUnitaryPropertiesHelpers()
		{
			// This constructor is used to prevent creation of an object.
		}

		/// <summary>
		/// Protected general method to handle all unitary properties.
		/// </summary>
		/// <typeparam name="TValue">Type of a unitary property value</typeparam>
		/// <param name="value">New value that has been assigned to a property wrapper</param>
		/// <param name="backupValue">Old value of a backup field</param>
		/// <param name="backupSetter">Setter method of backup field</param>
		/// <param name="propagator">Propagator method that updates all unitary properties</param>
		protected static void PropagateUnitaryProperty<TValue>(TValue value, TValue backupValue, Action<TValue> backupSetter, Action<TValue> propagator)
		{
			// Call to Object.Equals is safe to null pointers
			if (false == Object.Equals(value, backupValue))
			{
				// The backup already holds the new value when the propagator runs. Object.Equals
				// handles nulls, so null replacing null changes nothing.
				backupSetter(value);
				propagator(value);
			}
		}

		/// <summary>
		/// Protected general method to handle all non-unitary properties.
		/// Non-unitary propeties have no backup value or backup field and don't call the PropertyChanged event.
		/// </summary>
		/// <typeparam name="TValue">Type of a unitary property value</typeparam>
		/// <param name="value">New value that has been assigned to a property wrapper</param>
		/// <param name="propagator">Propagator method that updates all unitary properties</param>
		protected static void PropagateUnitaryPropertyWithoutBackup<TValue>(TValue value, Action<TValue> propagator)
		{
			// No equality check; the propagator runs even when the value is unchanged.
			propagator(value);
		}

		/// <summary>
		/// Protected general method to handle  unitary properties.
		/// </summary>
		/// <typeparam name="TValue">Type of a unitary property value</typeparam>
		/// <param name="setter">Setter method of a wrapper property</param>
		/// <param name="backupSetter">Setter method of a backup field</param>
		/// <param name="value">Value to set to all sub-objects</param>
		protected static void UpdateUnitaryProperty<TValue>(Action<TValue> setter, Action<TValue> backupSetter, TValue value)
		{
			// A null backupSetter is allowed and skipped; setter is always called.
			if (null != backupSetter)
			{
				backupSetter(value);
			}
			setter(value);
		}

		/// <summary>
		/// Protected general method to handle  non-unitary properties.
		/// Non-unitary propeties have no backup value or backup field and don't call the PropertyChanged event.
		/// </summary>
		/// <typeparam name="TValue">Type of a unitary property value</typeparam>
		/// <param name="setter">Setter method of a wrapper property</param>
		/// <param name="value">Value to set to all sub-objects</param>
		protected static void UpdateUnitaryPropertyWithoutBackup<TValue>(Action<TValue> setter, TValue value)
		{
			setter(value);
		}

		/// <summary>
		/// Common aggregating method for properties that return EIGENSCHAFT_NULL, EIGENSCHAFT_DEFAULT or the value of some element.
		/// </summary>
		/// <typeparam name="T">Type of objects in our unitary collection</typeparam>
		/// <typeparam name="TValue">Type of a property we want to handle</typeparam>
		/// <param name="collection">Collection of unitary element wrappers</param>
		/// <param name="getter">property getter method of element</param>
		/// <param name="valueNonUnitary">Value of a property to determine NON UNITARY element</param>
		/// <param name="valueDefault">Value of a property to determine DEFAULT element - usually the value is equal to valueNonUnitary</param>
		/// <returns></returns>
		public static TValue UnitaryAggregator<T, TValue>(IEnumerable<T> collection, Func<T, TValue> getter, TValue valueNonUnitary, TValue valueDefault)
		{
			// A null or empty collection gives valueDefault, all-equal elements give their common
			// value, and any difference gives valueNonUnitary. For example, 2,2,2 gives 2 and 2,3
			// gives valueNonUnitary. The sequence is enumerated several times and the getter runs
			// again each time.
			TValue result = valueDefault;
			if (null != collection && collection.Any())
			{
				TValue value = getter(collection.First());
				result = collection.Any(element => false == Object.Equals(getter(element), value)) ? valueNonUnitary : value;
			}
			return result;
		}
		
		/// <summary>
		/// Overload of UnitaryAggregator method for valueNonUnitary == valueDefault
		/// </summary>
		/// <typeparam name="T">Type of objects in our unitary collection</typeparam>
		/// <typeparam name="TValue">Type of a property we want to handle</typeparam>
		/// <param name="collection">Collection of unitary element wrappers</param>
		/// <param name="getter">property getter method of element</param>
		/// <param name="valueNonUnitary">Value of a property to determine NON UNITARY and DEFAULT element -both value is equal</param>
		/// <returns></returns>
		public static TValue UnitaryAggregator<T, TValue>(IEnumerable<T> collection, Func<T, TValue> getter, TValue valueNonUnitary)
		{
			return UnitaryAggregator<T, TValue>(collection, getter, valueNonUnitary, valueNonUnitary);
		}

		/// <summary>
		/// Overload of UnitaryAggregator method for valueNonUnitary == valueDefault == default(TValue)
		/// </summary>
		public static TValue UnitaryAggregator<T, TValue>(IEnumerable<T> collection, Func<T, TValue> getter)
		{
			return UnitaryAggregator<T, TValue>(collection, getter, default(TValue), default(TValue));
		}

		/// <summary>
		/// Aggregating method for doubles that sum values of elements - returns 0 for an empty collection
		/// </summary>
		/// <typeparam name="T">Type of objects in our unitary collection</typeparam>
		/// <param name="collection">Collection of unitary element wrappers</param>
		/// <param name="getter">property getter method of element</param>
		/// <param name="valueNonUnitary">Single non-unitary value of a property</param>
		/// <returns></returns>
		public static double SumAggregator<T>(IEnumerable<T> collection, Func<T, double> getter, double valueNonUnitary)
		{
			// A null or empty collection gives 0. If any element equals valueNonUnitary, the
			// result is valueNonUnitary. For example, 1.5 and 2.5 with -1 give 4, while 1.5 and -1
			// give -1.
			double result = 0;
			if (null != collection && collection.Any())
			{
				if (false == collection.Any(element => getter(element) == valueNonUnitary))
				{
					result = collection.Sum(getter);
				}
				else
				{
					result = valueNonUnitary;
				}
			}

			return result;
		}

		/// <summary>
		/// Callback of heavy lifting all unitary stuff
		/// </summary>
		/// <typeparam name="T">Type of objects in our unitary collection</typeparam>
		/// <typeparam name="TResult">Type of results of a calculation</typeparam>
		/// <param name="collection">Collection of unitary element wrappers</param>
		/// <param name="aggregator">Aggregating method that requires to receive all collection to perform some calculations</param>
		/// <param name="valueDefault">Default value of a calculation result</param>
		/// <returns></returns>
		public static TResult GeneralAggregator<T, TResult>(IEnumerable<T> collection, Func<IEnumerable<T>, TResult> aggregator, TResult valueDefault)
		{
			TResult result;
			// The aggregator is only ever called with a non-empty collection.
			if (null != collection && collection.Any())
			{
				result = aggregator(collection);
			}
			else
			{
				result = valueDefault;
			}
			return result;
		}

		/// <summary>
		/// Overload of GeneralAggregator method for valueDefault == default(TResult)
		/// </summary>
		public static TResult GeneralAggregator<T, TResult>(IEnumerable<T> collection, Func<IEnumerable<T>, TResult> aggregator)
		{
			return GeneralAggregator<T, TResult>(collection, aggregator, default(TResult));
		}

		/// <summary>
		/// Protected method to call method by getting only property name.
		/// Similar method should exist in each UnitaryHub object
		/// </summary>
		/// <param name="propertyName">Name of property</param>
		/// <param name="mapping">Mapping between property name and method</param>
		/// <returns></returns>
		protected static bool CallMethodByPropertyName(string propertyName, Dictionary<string, Action> mapping)
		{
			try
			{
				Action propertyPropagation;
				// Returns true only when a mapping exists and its action ran. A null mapping or a
				// null action ends in the NullReferenceException branch, and a null propertyName
				// ends in the ArgumentNullException branch. Any other exception from the action
				// propagates.
				if (mapping.TryGetValue(propertyName, out propertyPropagation))
				{
					propertyPropagation();
					return true;
				}
			}
			catch(NullReferenceException)
			{
				// Argument {0} is the quoted property name and {1} names what was null. A
				// NullReferenceException thrown inside the action itself is also reported as
				// "action".
				LantavoTracer.TraceThisCannotHappen("The {1} was null. (The property name was {0}.)", propertyName == null ? "null" : "'" + propertyName + "'", mapping == null ? "mapping" : "action");
			}
			catch(ArgumentNullException)
			{
				LantavoTracer.TraceThisCannotHappen("The property name was null.");
			}
			return false;
		}
	}
}

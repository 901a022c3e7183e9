using De.Lantavo.Common;

using System;
using System.Collections.Generic;
using System.Linq;

namespace De.Lantavo.Common.Model {
	/// <summary>
	/// Helpers for <see cref="LantavoMediaInfoSubset"/> and <see cref="LantavoPrintModeSubset"/> related behavior.
	/// </summary>
	/// <remarks>
	/// For internal and test purpose temporarily only (SVNT-750).
	/// </remarks>
	public static class LantavoSubsetsHelpers {
		/// <summary>
		/// Intersects multiple collections of media info subsets side by side.
		/// </summary>
		/// <remarks>
		/// <para>Internal: Use <see cref="ILantavoJobDefinition.MediaInfoSubsetsReference"/> instead.</para>
		/// </remarks>
		/// <param name="collections">Collection of collections of media info subsets.</param>
		/// <returns>
		/// 	<para>An IEnumerable&lt;LantavoMediaInfoSubset&gt; containing all intersecting media info subsets, if <paramref name="collections"/> is Null or an empty collection null, if no Subset intersects.</para>
		/// 	<para>Result empty if there is at least one empty collection given or collections which do not intersects.</para>
		/// </returns>
		/// <seealso cref="LantavoMediaInfoSubset.MergeMediaInfoSubsets"/>
		public static IEnumerable<LantavoMediaInfoSubset> IntersectMediaInfoSubsetsCollection(IEnumerable<IEnumerable<LantavoMediaInfoSubset>> collections) {
			return IntersectCollections(collections, (x, y) => LantavoMediaInfoSubset.MergeMediaInfoSubsets(x, y, true));
		}

		/// <summary>
		/// Intersects multiple collections of print mode subsets side by side.
		/// </summary>
		/// <remarks>
		/// <para>Internal: Use <see cref="ILantavoJobDefinition.PrintModeSubsetsReference"/> instead.</para>
		/// </remarks>
		/// <param name="collections">Collection of collections of media info subsets.</param>
		/// <returns>
		/// 	<para>An IEnumerable&lt;LantavoMediaInfoSubset&gt; containing all intersecting media info subsets, if <paramref name="collections"/> is Null or an empty collection null, if no Subset intersects.</para>
		/// 	<para>Result empty if there is at least one empty collection given or collections which do not intersects.</para>
		/// </returns>
		/// <seealso cref="LantavoPrintModeSubset.MergePrintModes"/>
		public static IEnumerable<LantavoPrintModeSubset> IntersectPrintModeSubsetsCollection(IEnumerable<IEnumerable<LantavoPrintModeSubset>> collections) {
			return IntersectCollections(collections, (x, y) => LantavoPrintModeSubset.MergePrintModes(x, y, true));
		}

		/// <summary>
		/// Intersects multiple collections side by side effectively.
		/// </summary>
		/// <remarks>Matching is not made locally, but globally.</remarks>
		/// <remarks>
		///   <para>
		///     This method returns an IEnumerable of T containing the intersected items found
		///     inside all bounded collections at the same time. This means, for instance
		///     items which occur in the first and the second collection, will not be returned.
		///     Collections with no items will lead to an empty result.
		///   </para>
		/// </remarks>
		/// <param name="collections">
		///   IEnumerable of collections. Represents a collection of collections which are intersected at once.
		/// </param>
		/// <param name="intersect">
		///   Func&lt;IEnumerable&lt;T&gt;, IEnumerable&lt;T&gt;, IEnumerable&lt;T&gt;&gt; is used to intersect two IEnumerables&lt;T&gt; using a specific method which compares the elements this method is invoked on with the parameter collection.
		/// </param>
		/// <returns>
		/// 	<para>An IEnumerable&lt;T&gt; containing all intersecting elements of the inner collections, if <paramref name="collections"/> is Null or an empty collection null, if no item intersects.</para>
		/// 	<para>Result empty if there is at least one empty collection given or collections which do not intersects.</para>
		/// </returns>
		/// <example>
		///   <code>
		///     class Program {
		///     	static void Main(string[] args) {
		///     		List&lt;int&gt; firstCollection = new List&lt;&gt;() {1, 2, 3, 4, 5, 6},
		///     			secondCollection = new List&lt;&gt;() {3, 4, 5, 6, 7, 8},
		///     			thirdCollection = new List&lt;&gt;() {5, 6, 7, 8, 9, 10},
		///     			collections = new List&lt;List&lt;&gt;&gt;() {firstCollection, secondCollection, thirdCollection};
		///     		IEnumerable&lt;int&gt; result = IntersectCollections(collections);
		///     		foreach(int integer in result) {
		///     			Console.Write("{0} ", integer);
		///     		}
		///     	}
		///     	// this example returns { 5, 6 }
		///     }
		///   </code>
		/// </example>
		private static IEnumerable<T> IntersectCollections<T>(IEnumerable<IEnumerable<T>> collections, Func<IEnumerable<T>, IEnumerable<T>, IEnumerable<T>> intersect) {
			IEnumerable<T> result = null;
			if (collections != null && intersect != null) {
				foreach (IEnumerable<T> collection in collections) {
					// The first non-null collection seeds the result; null collections are
					// skipped. A null or empty outer collection, or only null inner ones, gives
					// null, while an empty inner collection gives an empty result.
					if (result is null) {
						result = collection;
					} else if (!(collection is null)) {
						// Each step intersects the running result with the next collection. For
						// {1..6}, {3..8}, {5..10}, this gives {3,4,5,6} and then {5,6}.
						result = intersect(result, collection);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Determines the source media info subset representing the media of a unitary job defined by a collection of items.
		/// </summary>
		/// <remarks>
		///   <para>Results in Null if there is no such source media info subset (by e.g. at least one of the items does not have<br/>
		///   its own <see cref="ILantavoUnitaryJobSubsetProperties.UnitaryMediaInfoSubset"/> assigned).</para>
		///   <para>Results in a transient (virtual) media info subset if the items represent the virtual subset definition instead<br/>
		///   of the detailed subset (since 2.4.21839.0).</para>
		/// </remarks>
		/// <param name="items">The items of the unitary job subset.</param>
		/// <param name="references">The references from which to take a detailed source media subset if there are only virtual media parts.</param>
		/// <returns>
		/// The source media info subset representing the media of the unitary job or Null if there is no such one.
		/// </returns>
		/// <seealso cref="ILantavoUnitaryJobSubsetProperties.UnitaryMediaInfoSubset"/>
		public static LantavoMediaInfoSubset DetermineUnitaryMediaInfoSubset(IEnumerable<ILantavoUnitaryJobSubsetProperties> items, IEnumerable<LantavoMediaInfoSubset> references) {
			LantavoMediaInfoSubset mediaInfoSubset;
			if (references != null && references.Any() && items != null && items.Any() && items.First().UnitaryMediaInfoSubset != null) {
				LantavoMediaInfoSubset firstMediaInfoSubset = items.First().UnitaryMediaInfoSubset;
				// Gather reference virtual media with matching item parts
				List<Int32> matchingVirtualSystemMedia = new List<Int32>(firstMediaInfoSubset.SystemTagIds);
				List<Int32> matchingVirtualUserMedia = new List<Int32>(firstMediaInfoSubset.UserTagIds);

				// Take first defined media as explicit media to match up,
				// and intersect with the other item parts.
				Boolean selectExplicitMedium = true;
				foreach (LantavoMediaInfoSubset mediaInfoSubsetItem in items.Skip(1).Select(item => item.UnitaryMediaInfoSubset)) {
					if (mediaInfoSubsetItem == null) {
						// Any item without its own subset makes the whole result null, since all
						// candidate lists are cleared and the final Single throws.
						matchingVirtualSystemMedia.Clear();
						matchingVirtualUserMedia.Clear();
						selectExplicitMedium = false;
						break;
					}
					// The explicit medium is used only if every item has the same identifier as
					// the first; otherwise matching falls back to shared virtual tags.
					if (selectExplicitMedium && !mediaInfoSubsetItem.Identifier.ValueEquals(firstMediaInfoSubset.Identifier, false)) {
						selectExplicitMedium = false;
					}
					matchingVirtualSystemMedia = matchingVirtualSystemMedia.Intersect(mediaInfoSubsetItem.SystemTagIds).ToList();
					matchingVirtualUserMedia = matchingVirtualUserMedia.Intersect(mediaInfoSubsetItem.UserTagIds).ToList();
				}

				try {
					// Resolve reference virtual media with the matching item parts
					if (selectExplicitMedium) {
						// Single throws when zero or several references match; the catch turns
						// that into null instead of picking one.
						mediaInfoSubset = references.Single(x => x.Identifier.IsSameMedia(firstMediaInfoSubset.Identifier));
					} else if (matchingVirtualSystemMedia.Any()) {
						// If multiple system media matches take the first (imported media wins)
						mediaInfoSubset = references.Single(x => x.Identifier.TagType == LantavoTagType.System && x.Identifier.TagId == matchingVirtualSystemMedia.First());
					} else if (matchingVirtualUserMedia.Any()) {
						// If multiple user media matches take the first (don't know what to do else)
						mediaInfoSubset = references.Single(x => x.Identifier.TagType == LantavoTagType.User && x.Identifier.TagId == matchingVirtualUserMedia.First());
					} else {
						// Always throws on purpose, so the no-match case reaches the same null
						// result as the catch below.
						mediaInfoSubset = references.Single(x => false);
					}
				} catch (InvalidOperationException) {
					mediaInfoSubset = null;
				}
			} else {
				mediaInfoSubset = null;
			}
			return mediaInfoSubset;
		}

		/// <summary>
		/// Determines the source print mode subset representing the print mode of a unitary job defined by a collection of items.
		/// </summary>
		/// <remarks>
		///   <para>Results in Null if there is no such source print mode subset (by e.g. at least one of the for the source<br/>
		///   responsible media info subsets does not have its own <see cref="ILantavoUnitaryJobSubsetProperties.UnitaryMediaInfoSubset"/> assigned).</para>
		///   <para>Results in a transient (virtual) print mode subset if the items represent the virtual subset definition instead<br/>
		///   of the detailed subset (since 2.4.21839.0).</para>
		/// </remarks>
		/// <param name="jobAreas">The job areas of the unitary job subset.</param>
		/// <param name="references">The references from which to take a detailed source print mode subset if there are only virtual media parts.</param>
		/// <returns>
		/// The source print mode subset representing the print mode of the unitary job or Null if there is no such one.
		/// </returns>
		/// <remarks>
		/// Internal: temporarily public for testability, SVNT-750
		/// </remarks>
		public static LantavoPrintModeSubset DetermineUnitaryPrintModeSubset(IEnumerable<LantavoJobArea> jobAreas, IEnumerable<LantavoPrintModeSubset> references) {
			LantavoPrintModeSubset printModeSubsetReference = null;
			if (references != null && references.Any() && jobAreas != null && jobAreas.Any()) {
				// With one area its own print mode subset is returned directly, without looking it
				// up in the references.
				if (jobAreas.Count() == 1) {
					printModeSubsetReference = LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubset(jobAreas.First());
				} else {
					// Two print parts: Takeover print modes from first item, because second item can be virtual, which does not overwrite any core module settings.
					LantavoPrintModeSubset printModeSubset = LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubset(jobAreas.First());
					if (printModeSubset != null) {
						printModeSubsetReference = printModeSubset;
						// check if both print parts have the same media, if so, then return print mode of the periphery item
						foreach (LantavoJobArea jobArea in jobAreas) {
							LantavoPrintModeSubset jobAreaPrintModeSubset = LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubset(jobArea);
							if (jobAreaPrintModeSubset == null ||
								jobAreaPrintModeSubset.Identifier.TagId != printModeSubsetReference.Identifier.TagId ||
								jobAreaPrintModeSubset.Identifier.TagType != printModeSubsetReference.Identifier.TagType) {
								printModeSubsetReference = null;
								break;
							}
						}
						if (printModeSubsetReference != null) {
							try {
								// Duplicates in the references make SingleOrDefault throw; the
								// catch then logs the duplicate and takes the first match instead.
								// A missing entry gives null.
								printModeSubsetReference = references.SingleOrDefault(x => x.Identifier.TagId == printModeSubsetReference.Identifier.TagId &&
									x.Identifier.TagType == printModeSubsetReference.Identifier.TagType);
							} catch (InvalidOperationException) {
								LantavoTracer.TraceError("UnitaryPrintModes has more than one entry for {0}", printModeSubsetReference.Identifier);
								// SVNT-1572 print Mode Subset may be defined multiple times, use the first occurrence.
								printModeSubsetReference = references.FirstOrDefault(x => x.Identifier.TagId == printModeSubsetReference.Identifier.TagId &&
									x.Identifier.TagType == printModeSubsetReference.Identifier.TagType);
							}
						}
					} //else don't know how to calculate print mode subset reference from job areas
				}
			} else {
				printModeSubsetReference = null; // not (yet) calculable
			}

			return printModeSubsetReference;
		}
	}
}

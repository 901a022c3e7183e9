using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Business object class for al properties referenced <see cref="FilterChain"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoPrintFilterChainCmyk : LantavoFilterChain, ILantavoJobDefinitionEntity<LantavoPrintFilterChainCmyk>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LantavoPrintFilterChainCmyk()
        {
        }

        /// <summary>
        /// Called as the last step during the deserialization process.
        /// </summary>
        public override void FixTemporaryIdsOnObjectGraph()
        {
            // The chain declares no members of its own, so the base class does all of the
            // temporary id fixing for this graph.
            base.FixTemporaryIdsOnObjectGraph();
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public virtual bool ValueEquals(LantavoPrintFilterChainCmyk other, bool ignoreId)
        {
            // A null other is never equal, whatever ignoreId says.
            if (other == null)
            {
                return false;
            }
            // The same instance returns true at once, before the base comparison runs.
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The base. prefix calls the LantavoFilterChain implementation directly. Without it,
            // overload resolution would pick this method again and it would recurse without end.
            // All compared state lives in the base class.
            if (!base.ValueEquals(other, ignoreId)) return false;
            return true;
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public override bool ValueEquals(LantavoFilterChain other, bool ignoreId)
        {
            // The as cast gives null for anything that is not a CMYK chain. A grey, Lab or RGB
            // chain with identical filters therefore compares unequal here.
            return ValueEquals(other as LantavoPrintFilterChainCmyk, ignoreId);
        }

        /// <summary>
        /// Copies the state of this onto the given value <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Another value.</param>
        /// <param name="actionWhenRemoved"></param>
        public void ValueEqualizeTo(LantavoPrintFilterChainCmyk other, Action<object> actionWhenRemoved)
        {
            // This type holds no state of its own, so the base copy is the whole job;
            // actionWhenRemoved is passed on unchanged.
            base.ValueEqualizeTo(other, actionWhenRemoved);
        }

        /// <summary>
        /// Allows to iterate on all instances associated to this instance.
        /// </summary>
        /// <param name="initialAction">Called when reaching an instance for the first time.</param>
        /// <param name="parentAction">Called while retracing the deserialize graph during recursion for all parents.</param>
        /// <param name="finalAction">Called before leaving a recursion step.</param>
        /// <param name="exclusion">Exclude certain instances from recursion.</param>
        public override void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // The exclusion test comes first. An excluded chain gets neither initialAction nor
            // finalAction, and none of its filters are visited.
            if (exclusion != null && exclusion(this)) return;

            // initialAction runs before the children and finalAction after them, so finalAction
            // sees a chain whose filters have all been handled.
            initialAction?.Invoke(this);

            // Filters are visited in the order of NonParentNavigationPropertyNamesStatic, so a
            // filter added to the chain needs a line here and an entry there. Unset filters are
            // skipped. parentAction is only passed down, never invoked at this level. This method
            // keeps no visited set, so an instance reachable twice is visited twice unless
            // exclusion rejects it.
            this.ColorExchange?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GreyCorrection?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.ModifyMonochrome?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapGrey?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapBlackWhite?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.AutoThreshold?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GammaAdjust?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.BlackWhitePoint?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SharpSmooth?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

            finalAction?.Invoke(this);
        }
        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = null;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>{ "ColorExchange", "GreyCorrection", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>{ "ColorExchange", "ColorExchange.ColorExchanges", "GreyCorrection", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>{ "ColorExchange.ColorExchanges", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public override string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, <see cref="ReducedNavPathConverter"/> applied).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;
    }

    /// <summary>
    /// Business object class for al properties referenced <see cref="FilterChain"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoPrintFilterChainGray : LantavoFilterChain, ILantavoJobDefinitionEntity<LantavoPrintFilterChainGray>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LantavoPrintFilterChainGray()
        {
        }

        /// <summary>
        /// Called as the last step during the deserialization process.
        /// </summary>
        public override void FixTemporaryIdsOnObjectGraph()
        {
            // No members of its own, so the base class fixes every temporary id.
            base.FixTemporaryIdsOnObjectGraph();
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public virtual bool ValueEquals(LantavoPrintFilterChainGray other, bool ignoreId)
        {
            // Null is never equal, regardless of ignoreId.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The base. call is required. A plain call would resolve to this overload again and
            // recurse forever.
            if (!base.ValueEquals(other, ignoreId)) return false;
            return true;
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public override bool ValueEquals(LantavoFilterChain other, bool ignoreId)
        {
            // Any non-grey chain, including a CMYK, Lab or RGB chain with the same filters,
            // becomes null here and compares unequal.
            return ValueEquals(other as LantavoPrintFilterChainGray, ignoreId);
        }

        /// <summary>
        /// Copies the state of this onto the given value <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Another value.</param>
        /// <param name="actionWhenRemoved"></param>
        public void ValueEqualizeTo(LantavoPrintFilterChainGray other, Action<object> actionWhenRemoved)
        {
            // The base copy covers all state, because this type adds none.
            base.ValueEqualizeTo(other, actionWhenRemoved);
        }

        /// <summary>
        /// Allows to iterate on all instances associated to this instance.
        /// </summary>
        /// <param name="initialAction">Called when reaching an instance for the first time.</param>
        /// <param name="parentAction">Called while retracing the deserialize graph during recursion for all parents.</param>
        /// <param name="finalAction">Called before leaving a recursion step.</param>
        /// <param name="exclusion">Exclude certain instances from recursion.</param>
        public override void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // An excluded chain is skipped entirely: no initialAction, no finalAction and no
            // descent into its filters.
            if (exclusion != null && exclusion(this)) return;

            // Pre-order hook. finalAction below is the post-order hook, after all filters.
            initialAction?.Invoke(this);

            // The visit order matches NonParentNavigationPropertyNamesStatic, so keep both in step
            // when filters change. Null filters are skipped, and parentAction is never called
            // here, only forwarded.
            this.ColorExchange?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GreyCorrection?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.ModifyMonochrome?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapGrey?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapBlackWhite?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.AutoThreshold?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GammaAdjust?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.BlackWhitePoint?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SharpSmooth?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

            finalAction?.Invoke(this);
        }
        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = null;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>{ "ColorExchange", "GreyCorrection", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>{ "ColorExchange", "ColorExchange.ColorExchanges", "GreyCorrection", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>{ "ColorExchange.ColorExchanges", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public override string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, <see cref="ReducedNavPathConverter"/> applied).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;
    }

    /// <summary>
    /// Business object class for al properties referenced <see cref="FilterChain"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoPrintFilterChainLab : LantavoFilterChain, ILantavoJobDefinitionEntity<LantavoPrintFilterChainLab>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LantavoPrintFilterChainLab()
        {
        }

        /// <summary>
        /// Called as the last step during the deserialization process.
        /// </summary>
        public override void FixTemporaryIdsOnObjectGraph()
        {
            // All temporary id fixing is done by the base class; this type adds no members.
            base.FixTemporaryIdsOnObjectGraph();
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public virtual bool ValueEquals(LantavoPrintFilterChainLab other, bool ignoreId)
        {
            // Null never equals, even with ignoreId set.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The base. prefix avoids dispatching back into this overload, which would never
            // return.
            if (!base.ValueEquals(other, ignoreId)) return false;
            return true;
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public override bool ValueEquals(LantavoFilterChain other, bool ignoreId)
        {
            // A chain of another colour space fails the as cast and yields false, even when its
            // filters match.
            return ValueEquals(other as LantavoPrintFilterChainLab, ignoreId);
        }

        /// <summary>
        /// Copies the state of this onto the given value <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Another value.</param>
        /// <param name="actionWhenRemoved"></param>
        public void ValueEqualizeTo(LantavoPrintFilterChainLab other, Action<object> actionWhenRemoved)
        {
            // No own state, so copying is left entirely to the base.
            base.ValueEqualizeTo(other, actionWhenRemoved);
        }

        /// <summary>
        /// Allows to iterate on all instances associated to this instance.
        /// </summary>
        /// <param name="initialAction">Called when reaching an instance for the first time.</param>
        /// <param name="parentAction">Called while retracing the deserialize graph during recursion for all parents.</param>
        /// <param name="finalAction">Called before leaving a recursion step.</param>
        /// <param name="exclusion">Exclude certain instances from recursion.</param>
        public override void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // Exclusion suppresses both callbacks for this chain and the whole walk below it.
            if (exclusion != null && exclusion(this)) return;

            // Called before any filter is visited; finalAction runs only after all of them.
            initialAction?.Invoke(this);

            // Same order as NonParentNavigationPropertyNamesStatic. Unset filters are skipped, and
            // parentAction is passed through without being invoked.
            this.ColorExchange?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GreyCorrection?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.ModifyMonochrome?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapGrey?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapBlackWhite?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.AutoThreshold?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GammaAdjust?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.BlackWhitePoint?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SharpSmooth?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

            finalAction?.Invoke(this);
        }
        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = null;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>{ "ColorExchange", "GreyCorrection", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>{ "ColorExchange", "ColorExchange.ColorExchanges", "GreyCorrection", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>{ "ColorExchange.ColorExchanges", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public override string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, <see cref="ReducedNavPathConverter"/> applied).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;
    }

    /// <summary>
    /// Business object class for al properties referenced <see cref="FilterChain"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoPrintFilterChainRgb : LantavoFilterChain, ILantavoJobDefinitionEntity<LantavoPrintFilterChainRgb>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LantavoPrintFilterChainRgb()
        {
        }

        /// <summary>
        /// Called as the last step during the deserialization process.
        /// </summary>
        public override void FixTemporaryIdsOnObjectGraph()
        {
            // The base class handles all temporary id fixing, since this type declares nothing
            // further.
            base.FixTemporaryIdsOnObjectGraph();
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public virtual bool ValueEquals(LantavoPrintFilterChainRgb other, bool ignoreId)
        {
            // A null other is always unequal.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The call must go through base.; otherwise this overload calls itself without end.
            if (!base.ValueEquals(other, ignoreId)) return false;
            return true;
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public override bool ValueEquals(LantavoFilterChain other, bool ignoreId)
        {
            // A non-RGB chain, or null, reaches the typed overload as null and returns false.
            return ValueEquals(other as LantavoPrintFilterChainRgb, ignoreId);
        }

        /// <summary>
        /// Copies the state of this onto the given value <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Another value.</param>
        /// <param name="actionWhenRemoved"></param>
        public void ValueEqualizeTo(LantavoPrintFilterChainRgb other, Action<object> actionWhenRemoved)
        {
            // The whole state sits in the base class, which does the copy.
            base.ValueEqualizeTo(other, actionWhenRemoved);
        }

        /// <summary>
        /// Allows to iterate on all instances associated to this instance.
        /// </summary>
        /// <param name="initialAction">Called when reaching an instance for the first time.</param>
        /// <param name="parentAction">Called while retracing the deserialize graph during recursion for all parents.</param>
        /// <param name="finalAction">Called before leaving a recursion step.</param>
        /// <param name="exclusion">Exclude certain instances from recursion.</param>
        public override void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // If exclusion rejects this chain, nothing is called and no filter is visited.
            if (exclusion != null && exclusion(this)) return;

            // Pre-order callback. The matching post-order callback comes after the filters.
            initialAction?.Invoke(this);

            // The order follows NonParentNavigationPropertyNamesStatic. Null filters are skipped,
            // and parentAction is only forwarded.
            this.ColorExchange?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GreyCorrection?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.ModifyMonochrome?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapGrey?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SnapBlackWhite?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.AutoThreshold?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.GammaAdjust?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.BlackWhitePoint?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.SharpSmooth?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

            finalAction?.Invoke(this);
        }
        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = null;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>{ "ColorExchange", "GreyCorrection", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>{ "ColorExchange", "ColorExchange.ColorExchanges", "GreyCorrection", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// All paths of navigation properties (referenced entites only).
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>{ "ColorExchange.ColorExchanges", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth",  };

        /// <summary>
        /// Name of the parent navigation property (<c>null</c>  if not exists).
        /// </summary>
        public override string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All names of navigation properties (referenced entites only).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, all available).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

        /// <summary>
        /// All paths of navigation properties (referenced entites only, <see cref="ReducedNavPathConverter"/> applied).
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;
    }
}

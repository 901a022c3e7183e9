/*
 * Extension helpers for a print-job model built as a tree: job item, file, page, area, panel and
 * job object, with a parallel subset tree used for monitoring. Processing statuses and waiting
 * reasons are flag sets: GetStatuses and GetWaitingReasons OR them together from the leaves up,
 * and the mask tests HasNo, HasOnly, HasAll and HasAny then decide which user actions (hold,
 * resume, remove, move, delete, reprint) are allowed. SetStatuses and its named wrappers rewrite
 * the statuses of scan settings and job objects that pass a predicate, and report how many were
 * changed. The remaining helpers convert between pixels and millimeters at a given resolution,
 * look up media and print modes, fill or clear filter chains, and push a providers object down the
 * tree. The only shared state is the read-only display priority array, and reference-type
 * arguments are generally checked up front with ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common.Model
{
    public static class LantavoJobDefinitionExtensions
    {
        #region Normal extensions

        /// <summary>
        /// Order in which DisplayStatus tests flags: the first entry whose flags are all present in
        /// a combined status wins, so earlier entries (errors and intermediate states) outrank
        /// later ones such as Done or OnHold when several are set together.
        /// </summary>
        private static readonly LantavoProcessingStatuses[] ProcessingStatusesDisplayPriorityOrder = {
            LantavoProcessingStatuses.Intermediate,
            LantavoProcessingStatuses.UnrepairablyCorrupt,
            LantavoProcessingStatuses.PrintKilled,
            LantavoProcessingStatuses.Killed,
            LantavoProcessingStatuses.Aborted,
            LantavoProcessingStatuses.NotPrinted,
            LantavoProcessingStatuses.License,
            LantavoProcessingStatuses.TemporarilyCorrupt,
            LantavoProcessingStatuses.Paused,
            LantavoProcessingStatuses.Waiting,
            LantavoProcessingStatuses.OpenedForEdit,
            LantavoProcessingStatuses.OpenedForScanSettings,
            LantavoProcessingStatuses.Done,
            LantavoProcessingStatuses.Opened,
            LantavoProcessingStatuses.Prepared,
            LantavoProcessingStatuses.DoNotPrint,
            LantavoProcessingStatuses.Queried,
            LantavoProcessingStatuses.OnHold
        };

        public static LantavoProcessingStatuses DisplayStatus(this LantavoProcessingStatuses statuses)
        {
            // Array.Find scans the priority array in order and returns the first entry whose bits
            // are all contained in statuses. For example, with Done | Waiting set, Waiting comes
            // before Done in the array and is returned. If no entry matches, Array.Find returns
            // the default (zero) value of the enum.
            return Array.Find(ProcessingStatusesDisplayPriorityOrder, s => statuses.HasAll(s));
        }
        #endregion

        /// <summary>
        /// Finds the page detail whose PageIndex property equals index, which need not be its
        /// position in the list, and returns null if no page has that index.
        /// </summary>
        public static LantavoPageDetail GetPageDetailByIndex(this LantavoFileDetail fileDetail, int index)
        {
            if (fileDetail == null)
            {
                throw new ArgumentNullException("fileDetail");
            }
            LantavoPageDetail pageDetail;
            // The lock is taken on the PageDetails collection object itself, so the search is only
            // serialized against other code that locks the same instance while changing the list.
            lock (fileDetail.PageDetails)
            {
                pageDetail = fileDetail.PageDetails.FirstOrDefault(x => x.PageIndex == index);
            }
            return pageDetail;
        }

        public static bool IsRaster(this LantavoFileDetail fileDetail)
        {
            if (fileDetail == null)
            {
                throw new ArgumentNullException("fileDetail");
            }
            return fileDetail.FileType.IsRaster();
        }

        public static bool IsRaster(this LantavoFileType fileType)
        {
            // Only TIFF, JPEG and BITMAP count as raster; any other file type, including the
            // vector ones, returns false here.
            return fileType == LantavoFileType.TIFF || fileType == LantavoFileType.JPEG || fileType == LantavoFileType.BITMAP;
        }

        public static bool IsVector(this LantavoFileDetail fileDetail)
        {
            if (fileDetail == null)
            {
                throw new ArgumentNullException("fileDetail");
            }
            return fileDetail.FileType.IsVector();
        }

        public static bool IsVector(this LantavoFileType fileType)
        {
            // Only PDF, PLT and POSTSCRIPT count as vector, so a file type can be neither raster
            // nor vector, and callers must not treat the two tests as complements.
            return fileType == LantavoFileType.PDF || fileType == LantavoFileType.PLT ||
                   fileType == LantavoFileType.POSTSCRIPT;
        }

        /// <summary>
        ///     Moves a JobCreationListItem within its siblings.
        /// </summary>
        /// <param name="jobCreationListItem">JobCreationListItem to be moved within siblings.</param>
        /// <param name="index">Index based on moveRelative.</param>
        /// <param name="moveRelative">
        ///     The parameter moveReative is used to determine whether the index is relative or absolute.
        ///     True means that the parameter index is interpreted as a count of places to move from the current index,
        ///     False means that the parameter index is interpreted as the absolute target position within the siblings.
        /// </param>
        public static void MoveWithinSiblings(this ILantavoJobCreationListItem jobCreationListItem, int index,
                                              bool moveRelative)
        {
            if (jobCreationListItem == null)
            {
                throw new ArgumentNullException("jobCreationListItem");
            }
            // A root item has no sibling list to reorder, so the call is traced and ignored
            // instead of throwing.
            if (jobCreationListItem.Parent == null)
            {
                LantavoTracer.TraceDebug("The JobCreationListItem has no parent.");
                return;
            }

            // The item is dispatched on its concrete type, and each branch passes the parent's
            // child collection as the sibling list together with the item and the unchanged index
            // and moveRelative values.
            var jobFile = jobCreationListItem as LantavoJobFile;
            if (jobFile != null)
            {
                // For a file the siblings are the JobFiles of its owning job item, reached through
                // JobItem rather than through Parent.
                LantavoNewToolsPortable.Move(jobFile.JobItem.JobFiles, jobFile, index, moveRelative);
                return;
            }
            var jobPage = jobCreationListItem as LantavoJobPage;
            if (jobPage != null)
            {
                // For a page the siblings are the JobPages of the owning job file.
                LantavoNewToolsPortable.Move(jobPage.JobFile.JobPages, jobPage, index, moveRelative);
                return;
            }
            var jobArea = jobCreationListItem as LantavoJobArea;
            if (jobArea != null)
            {
                // For an area the siblings are the JobAreas of the owning job page.
                LantavoNewToolsPortable.Move(jobArea.JobPage.JobAreas, jobArea, index, moveRelative);
                return;
            }
            // JobObjects cannot be moved within their parent
        }

        #region ILantavoParentChildren extensions

        /// <summary>
        ///     Returns the first (bottom-up) ancestor of a given type.
        /// </summary>
        /// <param name="instance">ILantavoParentChildren instance for processing.</param>
        /// <param name="includeSelf">True to check the instance itself, otherwise false.</param>
        /// <typeparam name="TAncestor">Desired type of the ancestor.</typeparam>
        /// <returns>First ancestor whose type corresponds to the passed one or null if nothing found.</returns>
        public static TAncestor GetAncestor<TAncestor>(
            this ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem> instance, bool includeSelf)
            where TAncestor : class
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            // With includeSelf the walk starts at the instance itself, so an instance that already
            // is a TAncestor is returned; otherwise it starts at the parent.
            ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem> parent = includeSelf
                                                                                              ? instance
                                                                                              : instance.Parent;
            // Climbs Parent links until a node can be cast to TAncestor or the root is passed. For
            // a page asking for a job item this visits page, file, item and stops there; when
            // nothing matches the loop ends with null and the method returns null.
            while (parent as TAncestor == null && parent != null)
            {
                parent = parent.Parent;
            }
            return parent as TAncestor;
        }

        /// <summary>
        ///     Returns the first (top-down) descendant of a given type.
        /// </summary>
        /// <param name="instance">ILantavoParentChildren instance for processing.</param>
        /// <param name="includeSelf">True to check the instance itself, otherwise false.</param>
        /// <typeparam name="TDescendant">Desired type of the descendant.</typeparam>
        /// <returns>First descendant whose type corresponds to the passed one or null if nothing found.</returns>
        public static TDescendant GetFirstDescendant<TDescendant>(
            this ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem> instance, bool includeSelf)
            where TDescendant : class
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            // With includeSelf the search starts at the instance itself; otherwise it starts at
            // its first child, and a null Children collection yields null.
            ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem> child = includeSelf
                                                                                             ? instance
                                                                                             : instance.Children?.FirstOrDefault();
            // Only the first child is followed at each level, so this walks a single leftmost path
            // down the tree. A TDescendant that sits under a second or later child is never
            // reached, and the result is null when the path ends without a match.
            while (child as TDescendant == null && child != null)
            {
                child = child.Children?.FirstOrDefault();
            }
            return child as TDescendant;
        }

        #endregion

        #region ILantavo extensions

        #region JobItem

        /// <summary>
        /// Runs func once for each job object returned by AllJobObjects and returns the results in
        /// that order.
        /// </summary>
        public static IEnumerable<TResult> ForEachJobObject<TResult>(this LantavoJobItem jobItem,
                                                                     Func<LantavoJobObject, TResult> func)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }
            // The results are collected into a List before returning, so func runs during this
            // call rather than on later enumeration. SetStatuses depends on this, because its side
            // effects must happen exactly once before it sums the returned values.
            var results = new List<TResult>();
            foreach (var jobObject in jobItem.AllJobObjects())
            {
                results.Add(func(jobObject));
            }
            return results;
        }

        /// <summary>
        /// Runs func once for each job file of the item that has a ScanSetting; files without one
        /// are skipped and produce no result.
        /// </summary>
        public static IEnumerable<TResult> ForEachScanSetting<TResult>(this LantavoJobItem jobItem,
                                                                       Func<LantavoScanSetting, TResult> func)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }
            // The Where is deferred, but the foreach below consumes it straight away, so the
            // filter sees the JobFiles as they are during this call.
            var jobFiles = jobItem.JobFiles.Where(jf => jf.ScanSetting != null);
            var results = new List<TResult>();
            foreach (var jobFile in jobFiles)
            {
                results.Add(func(jobFile.ScanSetting));
            }
            return results;
        }

        /// <summary>
        /// Copies a stored scaling and placement setting into the area and records which user the
        /// values came from; userSid is not checked and may be null.
        /// </summary>
        public static void ApplyScalingPlacementSettingToJobArea(this LantavoJobArea current,
                                                                 LantavoScalingPlacementSetting setting, string userSid)
        {
            if (current == null)
            {
                throw new ArgumentNullException("current");
            }
            if (setting == null)
            {
                throw new ArgumentNullException("setting");
            }
            // Content is applied to the area's own ScalingSetting and PlacementSetting objects, so
            // the area keeps its instances rather than sharing those of the passed setting.
            current.ScalingSetting.ApplyContent(setting.ScalingSetting);
            current.PlacementSetting.ApplyContent(setting.PlacementSetting);
            current.ScalingPlacementPresetUserSid = userSid;
        }

        #endregion

        #region ILantavoJobMonitorListItem

        /// <summary>
        ///     Applies the values of other to current if necessary.
        ///     ILantavoJobMonitorListItem has to be implemented by current and other. Checks for necessity are done via
        ///     <c>IsUpdateNecessaryFrom</c>.
        /// </summary>
        /// <param name="current">Item which will be updated.</param>
        /// <param name="other">Item with new information.</param>
        /// <param name="updater">Called when values should be updated.</param>
        /// <returns>True if item was updated, otherwise false.</returns>
        public static bool UpdateIfNecessaryFrom<T>(this T current, T other, Action<T, T> updater) where T : ILantavoJobMonitorListItem
        {
            // The casts to object let the null checks compile for any T under the interface
            // constraint; a value type T is never null and always passes.
            if ((object)current == null)
            {
                throw new ArgumentNullException("current");
            }
            if ((object)other == null)
            {
                throw new ArgumentNullException("other");
            }
            if (updater == null)
            {
                throw new ArgumentNullException("updater");
            }
            // The updater runs only when at least one monitored value differs, and it receives the
            // item to change first and the source second; the return value tells the caller
            // whether anything was applied.
            if (CheckWhetherUpdateNecessary(current, other))
            {
                updater(current, other);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Public form of the same comparison, for callers that only want to know whether an update
        /// would happen.
        /// </summary>
        public static bool IsUpdateNecessaryFrom(this ILantavoJobMonitorListItem current, ILantavoJobMonitorListItem other)
        {
            if (current == null)
            {
                throw new ArgumentNullException("current");
            }
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            return CheckWhetherUpdateNecessary(current, other);
        }

        /// <summary>
        /// Reports true when progress, status, waiting reason or the completed-objects counts
        /// differ between the two items.
        /// </summary>
        private static bool CheckWhetherUpdateNecessary(ILantavoJobMonitorListItem current, ILantavoJobMonitorListItem other)
        {
            // Completed objects count as equal when both are null, or when both are set with the
            // same Completed and Total values. One null and one set counts as a difference, so for
            // example null against Completed 0 of Total 0 still triggers an update.
            return
                !(current.UnitaryOverallProgress == other.UnitaryOverallProgress && 
                current.UnitaryStatus == other.UnitaryStatus && 
                current.UnitaryWaitingReason == other.UnitaryWaitingReason &&
                
                  ((current.UnitaryCompletedObjects != null && 
                  other.UnitaryCompletedObjects != null && 
                  current.UnitaryCompletedObjects.Completed == other.UnitaryCompletedObjects.Completed &&
                  current.UnitaryCompletedObjects.Total == other.UnitaryCompletedObjects.Total) ||
                  (current.UnitaryCompletedObjects == null && other.UnitaryCompletedObjects == null)));
        }
        #endregion

        #region WaitingReasons
        /// <summary>
        /// Combines the waiting reasons of all files with a bitwise OR, starting from Undefined; an
        /// item without files yields Undefined.
        /// </summary>
        public static LantavoWaitingReasons GetWaitingReasons(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }

            // Each file delegates to its own overload, so the result is the OR over every job
            // object in the whole tree.
            return jobItem.JobFiles.Aggregate(LantavoWaitingReasons.Undefined, (rf, jf) => rf | jf.GetWaitingReasons());
        }

        public static LantavoWaitingReasons GetWaitingReasons(this LantavoJobFile jobFile)
        {
            if (jobFile == null)
            {
                throw new ArgumentNullException("jobFile");
            }

            // Same OR step one level down, over the file's pages.
            return jobFile.JobPages.Aggregate(LantavoWaitingReasons.Undefined, (rp, jp) => rp | jp.GetWaitingReasons());
        }

        public static LantavoWaitingReasons GetWaitingReasons(this LantavoJobPage jobPage)
        {
            if (jobPage == null)
            {
                throw new ArgumentNullException("jobPage");
            }

            // Same OR step over the page's areas.
            return jobPage.JobAreas.Aggregate(LantavoWaitingReasons.Undefined, (ra, ja) => ra | ja.GetWaitingReasons());
        }

        public static LantavoWaitingReasons GetWaitingReasons(this LantavoJobArea jobArea)
        {
            if (jobArea == null)
            {
                throw new ArgumentNullException("jobArea");
            }

            // Same OR step over the area's panels.
            return jobArea.JobPanels.Aggregate(LantavoWaitingReasons.Undefined, (rq, jq) => rq | jq.GetWaitingReasons());
        }

        public static LantavoWaitingReasons GetWaitingReasons(this LantavoJobPanel jobPanel)
        {
            if (jobPanel == null)
            {
                throw new ArgumentNullException("jobPanel");
            }

            // Leaf level: the panel ORs together the WaitingReason of each of its job objects,
            // which is where all the reason flags come from.
            return jobPanel.JobObjects.Aggregate(LantavoWaitingReasons.Undefined, (ro, jo) => ro | jo.WaitingReason);
        }

        public static LantavoWaitingReasons GetWaitingReasons(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }

            // The same bottom-up OR over the subset tree, written as nested aggregates: file
            // subsets, page subsets, area subsets, panel subsets and finally the WaitingReason of
            // each job object subset. Unlike the subset status overload, no scan state is added
            // here.
            return
                jobItemSubset.JobFileSubsets.Aggregate(LantavoWaitingReasons.Undefined,
                                                       (rf, jf) =>
                                                       rf |
                                                       jf.JobPageSubsets.Aggregate(LantavoWaitingReasons.Undefined,
                                                                                   (rp, jp) =>
                                                                                   rp |
                                                                                   jp.JobAreaSubsets.Aggregate(
                                                                                       LantavoWaitingReasons.Undefined,
                                                                                       (ra, ja) =>
                                                                                       ra |
                                                                                       ja.JobPanelSubsets.Aggregate(
                                                                                           LantavoWaitingReasons.Undefined,
                                                                                           (rq, jq) =>
                                                                                           rq |
                                                                                           jq.JobObjectSubsets.
                                                                                               Aggregate(
                                                                                                   LantavoWaitingReasons.
                                                                                                       Undefined,
                                                                                                   (ro, jo) =>
                                                                                                   ro |
                                                                                                   jo.WaitingReason)))));
        }
        #endregion

        #region Statuses

        #region Set / Get

        /// <summary>
        /// Sets status on each scan setting and job object of the item whose current status passes
        /// predicate, and returns how many were changed. A null predicate matches everything, so
        /// every scan setting and job object is overwritten.
        /// </summary>
        public static int SetStatuses(this LantavoJobItem jobItem, LantavoProcessingStatuses status,
                                      Func<LantavoProcessingStatuses, bool> predicate)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            // Scan settings are handled first and job objects second. Each lambda returns 1 for a
            // change and 0 otherwise, and the helpers collect these eagerly, so the assignments
            // are already done when the counts are summed.
            var withScanSettings = jobItem.ForEachScanSetting(scanSetting =>
                {
                    // The predicate sees the value before it is overwritten, so the named wrappers
                    // below can choose targets by their old status.
                    if (predicate == null || predicate(scanSetting.ScanStatus))
                    {
                        scanSetting.ScanStatus = status;
                        return 1;
                    }
                    return 0;
                });
            var withObjects = jobItem.ForEachJobObject(jobObject =>
                {
                    if (predicate == null || predicate(jobObject.Status))
                    {
                        jobObject.Status = status;
                        return 1;
                    }
                    return 0;
                });
            // The result is the total number of changes; for example 2 scan settings and 5 job
            // objects that match give 7.
            return withScanSettings.Sum() + withObjects.Sum();
        }

        /// <summary>
        /// Marks as WasIntermediate every element that is already WasIntermediate, is Undefined, or
        /// carries any flag outside the listed set; elements whose flags all lie within the set
        /// stay unchanged.
        /// </summary>
        public static int SetStatusesWasIntermediateFromIntermediate(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            // The test is a negated HasOnly: a status such as Done | Waiting lies wholly inside
            // the list and is kept, while a status with any bit outside the list qualifies. The
            // explicit Undefined test adds the empty status as a match even though it contains no
            // foreign bit.
            return jobItem.SetStatuses(LantavoProcessingStatuses.WasIntermediate,
                                       status =>
                                       status == LantavoProcessingStatuses.WasIntermediate ||
                                       status == LantavoProcessingStatuses.Undefined || !status.HasOnly(
                                       LantavoProcessingStatuses.Paused | LantavoProcessingStatuses.Waiting |
                                       LantavoProcessingStatuses.Done | LantavoProcessingStatuses.OpenedForEdit |
                                       LantavoProcessingStatuses.Killed | LantavoProcessingStatuses.OnHold |
                                       LantavoProcessingStatuses.WasIntermediate | LantavoProcessingStatuses.DoNotPrint |
                                       LantavoProcessingStatuses.JobNew));
        }

        /// <summary>
        /// Turns elements whose status consists only of Opened into Waiting; elements that are
        /// already Waiting or Undefined are matched too and are counted in the result.
        /// </summary>
        public static int SetStatusesWaitingFromOpened(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            // HasOnly(Opened) rejects any status carrying another flag, so for example Opened |
            // Paused is left as it is.
            return jobItem.SetStatuses(LantavoProcessingStatuses.Waiting,
                                       status =>
                                       status == LantavoProcessingStatuses.Waiting ||
                                       status == LantavoProcessingStatuses.Undefined ||
                                       status.HasOnly(LantavoProcessingStatuses.Opened));
        }

        /// <summary>
        /// Sets DoNotPrint on elements that carry both DoNotPrint and Opened, whatever else they
        /// carry, and on elements whose status contains no flag besides DoNotPrint.
        /// </summary>
        public static int SetStatusesDoNotPrintFromOpenedAndDoNotPrint(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            // The first test uses HasAll, so extra flags do not block a match; the second uses
            // HasOnly, so it accepts no flag besides DoNotPrint.
            return jobItem.SetStatuses(LantavoProcessingStatuses.DoNotPrint,
                                       status =>
                                       status.HasAll(LantavoProcessingStatuses.DoNotPrint | LantavoProcessingStatuses.Opened) ||
                                       status.HasOnly(LantavoProcessingStatuses.DoNotPrint));
        }

        /// <summary>
        /// Turns Opened-only elements into Paused, also matching those already Paused or Undefined,
        /// with the same HasOnly rule as SetStatusesWaitingFromOpened.
        /// </summary>
        public static int SetStatusesPausedFromOpened(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            return jobItem.SetStatuses(LantavoProcessingStatuses.Paused,
                                       status =>
                                       status == LantavoProcessingStatuses.Paused ||
                                       status == LantavoProcessingStatuses.Undefined ||
                                       status.HasOnly(LantavoProcessingStatuses.Opened));
        }

        /// <summary>
        /// Reverse of SetStatusesWaitingFromOpened: elements whose status is only Waiting become
        /// Opened.
        /// </summary>
        public static int SetStatusesOpenedFromWaiting(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            return jobItem.SetStatuses(LantavoProcessingStatuses.Opened,
                                       status =>
                                       status == LantavoProcessingStatuses.Opened ||
                                       status == LantavoProcessingStatuses.Undefined ||
                                       status.HasOnly(LantavoProcessingStatuses.Waiting));
        }

        /// <summary>
        /// Turns into Opened the elements whose status contains only Paused and/or Waiting flags;
        /// Paused alone, Waiting alone and both together all qualify, while any other flag prevents
        /// the change.
        /// </summary>
        public static int SetStatusesOpenedFromForOpen(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            return jobItem.SetStatuses(LantavoProcessingStatuses.Opened,
                                       status =>
                                       status == LantavoProcessingStatuses.Opened ||
                                       status == LantavoProcessingStatuses.Undefined ||
                                       status.HasOnly(LantavoProcessingStatuses.Paused | LantavoProcessingStatuses.Waiting));
        }

        /// <summary>
        /// ORs the statuses of all job objects in the item's tree, bottom-up through files, pages,
        /// areas and panels. Unlike the subset overload, scan setting statuses are not included.
        /// </summary>
        public static LantavoProcessingStatuses GetStatuses(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            // An item without files, or whose files contain no objects, yields Undefined.
            return jobItem.JobFiles.Aggregate(LantavoProcessingStatuses.Undefined, (sf, jf) => sf | jf.GetStatuses());
        }

        public static LantavoProcessingStatuses GetStatuses(this LantavoJobFile jobFile)
        {
            if (jobFile == null)
            {
                throw new ArgumentNullException("jobFile");
            }
            return jobFile.JobPages.Aggregate(LantavoProcessingStatuses.Undefined, (sp, jp) => sp | jp.GetStatuses());
        }

        public static LantavoProcessingStatuses GetStatuses(this LantavoJobPage jobPage)
        {
            if (jobPage == null)
            {
                throw new ArgumentNullException("jobPage");
            }
            return jobPage.JobAreas.Aggregate(LantavoProcessingStatuses.Undefined, (sp, ja) => sp | ja.GetStatuses());
        }

        public static LantavoProcessingStatuses GetStatuses(this LantavoJobArea jobArea)
        {
            if (jobArea == null)
            {
                throw new ArgumentNullException("jobArea");
            }
            return jobArea.JobPanels.Aggregate(LantavoProcessingStatuses.Undefined, (sq, jq) => sq | jq.GetStatuses());
        }

        public static LantavoProcessingStatuses GetStatuses(this LantavoJobPanel jobPanel)
        {
            if (jobPanel == null)
            {
                throw new ArgumentNullException("jobPanel");
            }
            // Leaf level: the panel ORs together the Status of each of its job objects.
            return jobPanel.JobObjects.Aggregate(LantavoProcessingStatuses.Undefined, (so, jo) => so | jo.Status);
        }

        public static LantavoProcessingStatuses GetStatuses(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }

            // For subsets the scan status of every file subset is ORed in as well. Because of
            // this, a pending scan state affects the action checks that use this overload. The
            // ScanNoItems mark of a file without a scan is no scan state and is left out.
            var scanSettingStatuses = jobItemSubset.JobFileSubsets.Aggregate(LantavoProcessingStatuses.Undefined,
                                                                          (ss, jf) => ss | (jf.ScanStatus & ~LantavoProcessingStatuses.ScanNoItems));
            // Same bottom-up OR over the subset tree: file subsets, page subsets, area subsets,
            // panel subsets, and the Status of each job object subset.
            var jobObjectStatuses = jobItemSubset.JobFileSubsets.Aggregate(LantavoProcessingStatuses.Undefined,
                                                                             (sf, jf) => sf | jf.JobPageSubsets.
                                                                                                     Aggregate(
                                                                                                         LantavoProcessingStatuses.
                                                                                                             Undefined,
                                                                                                         (sp, jp) => sp |
                                                                                                                    jp.
                                                                                                                        JobAreaSubsets
                                                                                                                        .
                                                                                                                        Aggregate(
                                                                                                                            LantavoProcessingStatuses.
                                                                                                                                Undefined,
                                                                                                                            (sa
                                                                                                                             ,
                                                                                                                             ja
                                                                                                                             )
                                                                                                                             =>
                                                                                                                             sa |
                                                                                                                             ja.
                                                                                                                                 JobPanelSubsets
                                                                                                                                 .
                                                                                                                                 Aggregate(
                                                                                                                                     LantavoProcessingStatuses
                                                                                                                                         .
                                                                                                                                         Undefined,
                                                                                                                                     (sq
                                                                                                                                      ,
                                                                                                                                      jq
                                                                                                                                      )
                                                                                                                                      =>
                                                                                                                                      sq |
                                                                                                                                      jq.
                                                                                                                                          JobObjectSubsets
                                                                                                                                          .
                                                                                                                                          Aggregate
                                                                                                                                          (
                                                                                                                                              LantavoProcessingStatuses
                                                                                                                                                  .
                                                                                                                                                  Undefined
                                                                                                                                              ,
                                                                                                                                              (
                                                                                                                                              so
                                                                                                                                              ,
                                                                                                                                              jo
                                                                                                                                              )
                                                                                                                                              =>
                                                                                                                                              so
                                                                                                                                              |
                                                                                                                                              jo
                                                                                                                                                  .
                                                                                                                                                  Status
                                                                                                                                              )))));
            // The result merges both sources, so an action check on a subset sees a flag that
            // occurs in either the object statuses or the scan statuses.
            return jobObjectStatuses | scanSettingStatuses;
        }
        #endregion

        #region HasStatuses

        /// <summary>
        /// True when none of the bits of other are set in current, e.g. Paused | Done has no
        /// Opened.
        /// </summary>
        public static bool HasNo(this LantavoProcessingStatuses current, LantavoProcessingStatuses other)
        {
            return (current & other) == LantavoProcessingStatuses.Undefined;
        }

        /// <summary>
        /// Masks out the allowed bits and checks that nothing is left: Opened | Paused with other =
        /// Opened leaves Paused, so the result is false. A current value with no bits at all passes
        /// for any other.
        /// </summary>
        public static bool HasOnly(this LantavoProcessingStatuses current, LantavoProcessingStatuses other)
        {
            return (current & ~other) == LantavoProcessingStatuses.Undefined;
        }

        /// <summary>
        /// ~current &amp; other keeps the bits that are wanted but missing, so the result is true
        /// only if every bit of other is present; an empty other is always satisfied.
        /// </summary>
        public static bool HasAll(this LantavoProcessingStatuses current, LantavoProcessingStatuses other)
        {
            return (~current & other) == LantavoProcessingStatuses.Undefined;
        }

        /// <summary>
        /// True when current and other share at least one bit; an empty other always gives false.
        /// </summary>
        public static bool HasAny(this LantavoProcessingStatuses current, LantavoProcessingStatuses other)
        {
            return (current & other) != LantavoProcessingStatuses.Undefined;
        }

        /// <summary>
        /// The same shared-bit test for media size groups, using None as the empty value.
        /// </summary>
        public static bool HasAny(this LantavoMediaSizeGroup current, LantavoMediaSizeGroup other)
        {
            return (current & other) != LantavoMediaSizeGroup.None;
        }


        #endregion

        #region Actions

        /// <summary>
        /// Holding is allowed when at least one status flag lies outside the listed set and nothing
        /// in the tree is Opened.
        /// </summary>
        public static bool CanPutOnHold(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            var statuses = jobItem.GetStatuses();
            // HasAny on the complement looks for a flag not in the list. For example Waiting |
            // Paused qualifies through Waiting, while a status made only of Paused and OnHold does
            // not. The Opened check then vetoes the action whenever any element is Opened.
            return statuses.HasAny(~(LantavoProcessingStatuses.Opened | LantavoProcessingStatuses.Paused |
                                     LantavoProcessingStatuses.OpenedForEdit | LantavoProcessingStatuses.OnHold |
                                     LantavoProcessingStatuses.WasIntermediate | LantavoProcessingStatuses.DoNotPrint |
                                     LantavoProcessingStatuses.JobNew)) &&
                   statuses.HasNo(LantavoProcessingStatuses.Opened);
        }

        /// <summary>
        /// The same rule for a subset, whose statuses also include scan statuses, so a scan state
        /// outside the list can allow holding on its own.
        /// </summary>
        public static bool CanPutOnHold(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }
            var statuses = jobItemSubset.GetStatuses();
            return statuses.HasAny(~(LantavoProcessingStatuses.Opened | LantavoProcessingStatuses.Paused |
                                     LantavoProcessingStatuses.OpenedForEdit | LantavoProcessingStatuses.OnHold |
                                     LantavoProcessingStatuses.WasIntermediate | LantavoProcessingStatuses.DoNotPrint |
                                     LantavoProcessingStatuses.JobNew)) &&
                   statuses.HasNo(LantavoProcessingStatuses.Opened);
        }

        /// <summary>
        /// Resuming needs at least one element that is OnHold or Paused and no element that is
        /// Opened.
        /// </summary>
        public static bool CanResume(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            var statuses = jobItem.GetStatuses();
            return statuses.HasAny(LantavoProcessingStatuses.OnHold | LantavoProcessingStatuses.Paused) &&
                   statuses.HasNo(LantavoProcessingStatuses.Opened);
        }

        /// <summary>
        /// The same rule for a subset, based on the status combined with scan statuses.
        /// </summary>
        public static bool CanResume(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }
            var statuses = jobItemSubset.GetStatuses();
            return statuses.HasAny(LantavoProcessingStatuses.OnHold | LantavoProcessingStatuses.Paused) &&
                   statuses.HasNo(LantavoProcessingStatuses.Opened);
        }

        /// <summary>
        /// True when some element is Waiting and the combined waiting reasons include
        /// WaitingForConfirmation or NotResumableJobNotPaused.
        /// </summary>
        public static bool NeedActiveResume(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }
            var wReasons = jobItemSubset.GetWaitingReasons();
            var stati = jobItemSubset.GetStatuses();
            // Enum.HasFlag checks that all bits of its argument are set, which for these single
            // named values is the same test as HasAll.
            return stati.HasFlag(LantavoProcessingStatuses.Waiting) &&
                   (wReasons.HasFlag(LantavoWaitingReasons.WaitingForConfirmation) ||
                    wReasons.HasFlag(LantavoWaitingReasons.NotResumableJobNotPaused));
        }

        /// <summary>
        /// Removal is allowed unless some element is Opened.
        /// </summary>
        public static bool CanRemove(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            // HasOnly with the complement of Opened equals HasNo(Opened): any combination of other
            // flags passes.
            return jobItem.GetStatuses().HasOnly(~LantavoProcessingStatuses.Opened);
        }

        /// <summary>
        /// The same rule for a subset, where a scan status is also taken into account.
        /// </summary>
        public static bool CanRemove(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }
            return jobItemSubset.GetStatuses().HasOnly(~LantavoProcessingStatuses.Opened);
        }

        /// <summary>
        /// Moving a subset is allowed only while every flag present is Opened, Paused, DoNotPrint,
        /// Waiting or JobNew; one element that is Done, OnHold or similar blocks the whole subset.
        /// </summary>
        public static bool CanMove(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }
            // Because HasOnly is used, a subset whose combined status is empty also qualifies.
            return jobItemSubset.GetStatuses().HasOnly(LantavoProcessingStatuses.Opened | LantavoProcessingStatuses.Paused |
                                                       LantavoProcessingStatuses.DoNotPrint | LantavoProcessingStatuses.Waiting |
                                                       LantavoProcessingStatuses.JobNew);
        }

        /// <summary>
        /// Deleting is blocked as soon as any element is Opened, Prepared, OpenedForEdit or OnHold;
        /// every other flag is allowed.
        /// </summary>
        public static bool CanDelete(this LantavoJobItem jobItem)
        {
            if (jobItem == null)
            {
                throw new ArgumentNullException("jobItem");
            }
            // HasOnly with the complement of the blocking flags is the same test as HasNo on those
            // flags.
            return jobItem.GetStatuses().HasOnly(~(LantavoProcessingStatuses.Opened |
                                                   LantavoProcessingStatuses.Prepared |
                                                   LantavoProcessingStatuses.OpenedForEdit |
                                                   LantavoProcessingStatuses.OnHold));
        }

        /// <summary>
        /// The same rule for a subset, including its scan statuses.
        /// </summary>
        public static bool CanDelete(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }
            return jobItemSubset.GetStatuses().HasOnly(~(LantavoProcessingStatuses.Opened |
                                                         LantavoProcessingStatuses.Prepared |
                                                         LantavoProcessingStatuses.OpenedForEdit |
                                                         LantavoProcessingStatuses.OnHold));
        }

        /// <summary>
        /// Reprinting the undone parts needs at least one Killed, OnHold or DoNotPrint element and
        /// no element that is Opened.
        /// </summary>
        public static bool CanReprintOnlyUndone(this LantavoJobItemSubset jobItemSubset)
        {
            if (jobItemSubset == null)
            {
                throw new ArgumentNullException("jobItemSubset");
            }
            var statuses = jobItemSubset.GetStatuses();
            return statuses.HasAny(LantavoProcessingStatuses.Killed | LantavoProcessingStatuses.OnHold |
                                   LantavoProcessingStatuses.DoNotPrint) &&
                   statuses.HasNo(LantavoProcessingStatuses.Opened);
        }

        #endregion
        #endregion
        #endregion

        #region LantavoRelativeRectangle extensions

        /// <summary>
        /// Scales a rectangle given as fractions of a sheet into millimeters by multiplying by the
        /// sheet size in millimeters and by scalingFactor.
        /// </summary>
        public static LantavoMillimeterRectangle ToMillimeterRectangle(this LantavoRelativeRectangle relativeRectangle,
                                                                   LantavoMillimeterSize mmSize,
                                                                   double scalingFactor)
        {
            if (relativeRectangle == null)
            {
                throw new ArgumentNullException("relativeRectangle");
            }
            if (mmSize == null)
            {
                throw new ArgumentNullException("mmSize");
            }
            // Both Position and Size are dereferenced below, so a partly filled rectangle is
            // rejected up front.
            if (relativeRectangle.Position == null || relativeRectangle.Size == null)
            {
                throw new ArgumentException("rectangle not initialized", "relativeRectangle");
            }
            // Only strictly positive sizes and factors are accepted; zero or negative values throw
            // ArgumentException.
            if (mmSize.Width <= 0 || mmSize.Height <= 0)
            {
                throw new ArgumentException("size not initialized", "mmSize");
            }
            if (scalingFactor <= 0)
            {
                throw new ArgumentException("factor less or equal zero", "scalingFactor");
            }
            // Horizontal values use the width and vertical values the height. For example Left
            // 0.25 on a 400 mm wide sheet with factor 2 gives 200 mm, and a relative Width of 0.5
            // gives 400 mm.
            double left = relativeRectangle.Position.Left * mmSize.Width * scalingFactor;
            double top = relativeRectangle.Position.Top * mmSize.Height * scalingFactor;
            double width = relativeRectangle.Size.Width * mmSize.Width * scalingFactor;
            double height = relativeRectangle.Size.Height * mmSize.Height * scalingFactor;
            return new LantavoMillimeterRectangle(left, top, width, height);
        }

        /// <summary>
        /// Convenience form with a scaling factor of 1, so the result is the plain
        /// fraction-times-size conversion.
        /// </summary>
        public static LantavoMillimeterRectangle ToMillimeterRectangle(this LantavoRelativeRectangle relativeRectangle,
                                                                   LantavoMillimeterSize mmSize)
        {
            if (relativeRectangle == null)
            {
                throw new ArgumentNullException("relativeRectangle");
            }
            if (mmSize == null)
            {
                throw new ArgumentNullException("mmSize");
            }
            // The callee checks both arguments again and also validates the rectangle's parts and
            // the size.
            return ToMillimeterRectangle(relativeRectangle, mmSize, 1);
        }

        #endregion

        #region Size / Location / Position extensions

        /// <summary>
        /// Converts a pixel rectangle to millimeters, using the horizontal dpi for left and width
        /// and the vertical dpi for top and height.
        /// </summary>
        public static LantavoMillimeterRectangle ToMillimeterRectangle(this LantavoPixelRectangle pixelRectangle,
                                                                   LantavoResolution resolution)
        {
            if (pixelRectangle == null)
            {
                throw new ArgumentNullException("pixelRectangle");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            // Math.Abs(x) < Double.Epsilon is true only for an exact zero, since Double.Epsilon is
            // the smallest positive double; negative or tiny dpi values pass this check.
            if (Math.Abs(resolution.HorizontalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "HorizontalDpi is 0");
            }
            if (Math.Abs(resolution.VerticalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "VerticalDpi is 0");
            }
            // Position and size are converted separately by the helpers below, which repeat the
            // same resolution checks.
            LantavoMillimeterSize size = ToMillimeterSize(pixelRectangle.Size, resolution);
            return new LantavoMillimeterRectangle(
                (pixelRectangle.Position).ToMillimeterPosition(resolution),
                size);
        }

        /// <summary>
        /// Converts pixel width and height to millimeters with the horizontal and vertical dpi
        /// respectively.
        /// </summary>
        public static LantavoMillimeterSize ToMillimeterSize(this LantavoPixelSize value, LantavoResolution resolution)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            if (Math.Abs(resolution.HorizontalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "HorizontalDpi is 0");
            }
            if (Math.Abs(resolution.VerticalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "VerticalDpi is 0");
            }
            // For example 600 px at 300 dpi gives 600 / (300 / 25.4) = 50.8 mm.
            double width = value.Width.FromPixelToMillimeter(resolution.HorizontalDpi);
            double height = value.Height.FromPixelToMillimeter(resolution.VerticalDpi);
            return new LantavoMillimeterSize(width, height);
        }

        /// <summary>
        /// Converts a millimeter size to whole pixels, rounding each axis separately at its own
        /// dpi.
        /// </summary>
        public static LantavoPixelSize ToPixelSize(this LantavoMillimeterSize value, LantavoResolution resolution)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            if (Math.Abs(resolution.HorizontalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "HorizontalDpi is 0");
            }
            if (Math.Abs(resolution.VerticalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "VerticalDpi is 0");
            }
            // For example 50.8 mm at 300 dpi gives 600 px; fractional results are rounded as in
            // FromMillimeterToPixel.
            long width = value.Width.FromMillimeterToPixel(resolution.HorizontalDpi);
            long height = value.Height.FromMillimeterToPixel(resolution.VerticalDpi);
            return new LantavoPixelSize(width, height);
        }

        /// <summary>
        /// Converts a pixel position to millimeters; Left uses the horizontal dpi and Top the
        /// vertical dpi.
        /// </summary>
        public static LantavoMillimeterPosition ToMillimeterPosition(this LantavoPixelPosition value, LantavoResolution resolution)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            if (Math.Abs(resolution.HorizontalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "HorizontalDpi is 0");
            }
            if (Math.Abs(resolution.VerticalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "VerticalDpi is 0");
            }
            double left = value.Left.FromPixelToMillimeter(resolution.HorizontalDpi);
            double top = value.Top.FromPixelToMillimeter(resolution.VerticalDpi);
            return new LantavoMillimeterPosition(left, top);
        }

        /// <summary>
        /// Converts a millimeter position to whole pixels, rounding each coordinate separately.
        /// </summary>
        public static LantavoPixelPosition ToPixelPosition(this LantavoMillimeterPosition value, LantavoResolution resolution)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            if (Math.Abs(resolution.HorizontalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "HorizontalDpi is 0");
            }
            if (Math.Abs(resolution.VerticalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "VerticalDpi is 0");
            }
            long left = value.Left.FromMillimeterToPixel(resolution.HorizontalDpi);
            long top = value.Top.FromMillimeterToPixel(resolution.VerticalDpi);
            return new LantavoPixelPosition(left, top);
        }

        /// <summary>
        /// Converts each border edge to pixels: left and right with the horizontal dpi, top and
        /// bottom with the vertical dpi.
        /// </summary>
        public static LantavoPixelBorder ToPixelBorder(this LantavoMillimeterBorder value, LantavoResolution resolution)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            if (Math.Abs(resolution.HorizontalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "HorizontalDpi is 0");
            }
            if (Math.Abs(resolution.VerticalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "VerticalDpi is 0");
            }

            long left = value.Left.FromMillimeterToPixel(resolution.HorizontalDpi);
            long top = value.Top.FromMillimeterToPixel(resolution.VerticalDpi);
            long bottom = value.Bottom.FromMillimeterToPixel(resolution.VerticalDpi);
            long right = value.Right.FromMillimeterToPixel(resolution.HorizontalDpi);
            // The constructor takes the edges in the order top, left, bottom, right, which differs
            // from the order they are computed above.
            return new LantavoPixelBorder(top, left, bottom, right);
        }

        /// <summary>
        /// Converts position and size separately, so the pixel size is rounded on its own rather
        /// than derived from rounded corner points.
        /// </summary>
        public static LantavoPixelRectangle ToPixelRectangle(this LantavoMillimeterRectangle value, LantavoResolution resolution)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (resolution == null)
            {
                throw new ArgumentNullException("resolution");
            }
            if (Math.Abs(resolution.HorizontalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "HorizontalDpi is 0");
            }
            if (Math.Abs(resolution.VerticalDpi) < Double.Epsilon)
            {
                throw new ArgumentOutOfRangeException("resolution", "VerticalDpi is 0");
            }
            return new LantavoPixelRectangle(value.Position.ToPixelPosition(resolution), value.Size.ToPixelSize(resolution));
        }

        /// <summary>
        /// Pixels = millimeters * dpi / 25.4 (25.4 mm per inch), rounded with Math.Round's default
        /// round-half-to-even rule, so 2.5 px becomes 2 and 3.5 px becomes 4. Convert.ToInt64
        /// throws OverflowException when the value does not fit in a long or is NaN.
        /// </summary>
        public static long FromMillimeterToPixel(this double millimeter, double dpi)
        {
            return Convert.ToInt64(Math.Round(millimeter*(dpi/25.4)));
        }

        /// <summary>
        /// Millimeters = pixels / (dpi / 25.4). No zero check here: a dpi of 0 gives infinity, or
        /// NaN for 0 px, under double division.
        /// </summary>
        public static double FromPixelToMillimeter(this long pixel, double dpi)
        {
            return pixel/(dpi/25.4);
        }

        /// <summary>
        /// Dpi = pixels / (millimeters / 25.4). For example 600 px across 50.8 mm gives 300 dpi; a
        /// length of 0 mm gives infinity or NaN.
        /// </summary>
        public static double FromPixelToDpi(this long pixel, double millimeter)
        {
            return pixel/(millimeter/25.4);
        }

        /// <summary>
        /// Same calculation as FromPixelToDpi with the receiver and argument swapped.
        /// </summary>
        public static double FromMillimeterToDpi(this double millimeter, long pixel)
        {
            return pixel.FromPixelToDpi(millimeter);
        }

        /// <summary>
        /// Same calculation as FromMillimeterToPixel, with dpi as the receiver.
        /// </summary>
        public static long FromDpiToPixel(this double dpi, double millimeter)
        {
            return millimeter.FromMillimeterToPixel(dpi);
        }

        /// <summary>
        /// Same calculation as FromPixelToMillimeter, with dpi as the receiver.
        /// </summary>
        public static double FromDpiToMillimeter(this double dpi, long pixel)
        {
            return pixel.FromPixelToMillimeter(dpi);
        }

        #endregion

        #region Media related extensions

        /// <summary>
        /// Returns, through out parameters, the media that have a MediaType (and, if requested, a
        /// fitting one) and a chosen media among them. The chosen one is the first with mediaId1,
        /// else the first with mediaId2, else the first compatible one; it is null when nothing is
        /// compatible.
        /// </summary>
        public static void FindCompatibleMedia(this IEnumerable<LantavoMediaInfoSubset> mediaInfoSubsets, string mediaId1,
                                               string mediaId2, bool complyWithMediaType,
                                               string mediaTypeParameter, string mediaSubtypeParameter,
                                               out IEnumerable<LantavoMediaInfoSubset> compatibleMediaInfoSubsets,
                                               out LantavoMediaInfoSubset chosenMediaInfoSubset)
        {
            if (mediaInfoSubsets == null)
            {
                throw new ArgumentNullException("mediaInfoSubsets");
            }

            // With complyWithMediaType, only media whose type fits the given type and subtype
            // parameters are kept; otherwise any media with a non-null MediaType qualifies.
            if (complyWithMediaType)
            {
                // The Where is deferred: the returned sequence re-runs the filter against the
                // source each time it is enumerated, including during the lookups below.
                compatibleMediaInfoSubsets = mediaInfoSubsets.Where(
                    m => m.MediaType != null && (m.MediaType.FitsFullMediaType(mediaTypeParameter, mediaSubtypeParameter))
                    );
            }
            else
            {
                compatibleMediaInfoSubsets = mediaInfoSubsets.Where(m => m.MediaType != null);
            }

            // A null id skips the lookup and returns null, so passing null for either id moves
            // straight to the next fallback.
            chosenMediaInfoSubset = compatibleMediaInfoSubsets.GetFirstWithMediaIdOrDefault(mediaId1);
            if (chosenMediaInfoSubset == null)
            {
                chosenMediaInfoSubset = compatibleMediaInfoSubsets.GetFirstWithMediaIdOrDefault(mediaId2);
                if (chosenMediaInfoSubset == null)
                {
                    chosenMediaInfoSubset = compatibleMediaInfoSubsets.FirstOrDefault();
                }
            }
        }

        /// <summary>
        ///     Searches media with passed mediaId in passed collection.
        /// </summary>
        /// <exception cref="ArgumentNullException">mediaInfoSubsets was null.</exception>
        public static LantavoMediaInfoSubset FirstWithMediaIdOrDefault(
            this IEnumerable<LantavoMediaInfoSubset> mediaInfoSubsets, string mediaId)
        {
            // Public entry point that rejects a null collection before delegating to the private
            // lookup.
            if (mediaInfoSubsets == null)
            {
                throw new ArgumentNullException("mediaInfoSubsets");
            }
            return mediaInfoSubsets.GetFirstWithMediaIdOrDefault(mediaId);
        }

        private static LantavoMediaInfoSubset GetFirstWithMediaIdOrDefault(this IEnumerable<LantavoMediaInfoSubset> mediaInfoSubsets,
                                                                       string mediaId)
        {
            // Returns null for a null mediaId without enumerating. Otherwise it compares the
            // string form of each identifier's media id with == on strings, which is ordinal and
            // case-sensitive, and returns the first match.
            return mediaId == null ? null : mediaInfoSubsets.FirstOrDefault(m => m.Identifier.GetMediaIdAsString() ==
                                                                                 mediaId);
        }

        /// <summary>
        /// Rewrites the loaded media's id to the id of a compatible known media, or to "-1" when
        /// none can be chosen or no collection is given.
        /// </summary>
        public static void AdjustMediaId(this LantavoLoadedMedia loadedMedia, IEnumerable<LantavoMediaInfoSubset> mediaInfoSubsets)
        {   
            if (loadedMedia == null)
            {
                throw new ArgumentNullException("loadedMedia");
            }
            
            // The fallback is written back even when mediaInfoSubsets is null, so the previous id
            // never survives that case.
            string adjustedMediaId = "-1";
            if (mediaInfoSubsets != null)
            {
                IEnumerable<LantavoMediaInfoSubset> compatibleMediaInfoSubsets;
                LantavoMediaInfoSubset chosenMediaInfoSubset;

                // Type matching is forced on and no second id is given. Without a match on the
                // loaded id, the first media of the same type is taken.
                mediaInfoSubsets.FindCompatibleMedia(loadedMedia.MediaIdBidi.MediaId, null, true,
                    loadedMedia.MediaTypeBidi.MediaTypeParameter, loadedMedia.MediaTypeBidi.MediaSubTypeParameter,
                    out compatibleMediaInfoSubsets, out chosenMediaInfoSubset);
                if(chosenMediaInfoSubset != null)
                {
                    adjustedMediaId = chosenMediaInfoSubset.Identifier.GetMediaIdAsString();
                }
                
            }
            
            // Assigned last so that the lookup above still uses the original id.
            loadedMedia.MediaIdBidi.MediaId = adjustedMediaId;
        }

        /// <summary>
        ///     Get PrintMode Version corresponding to an id.
        /// </summary>
        /// <param name="mediaInfo">Media type for that color type the id is to be searched.</param>
        /// <param name="printModeId">Id of printmode.</param>
        /// <returns>Found printmode version.</returns>
        /// <exception cref="ArgumentNullException">If passed parameter mediaInfo is null.</exception>
        public static LantavoPrintModeVersion PrintModeVersionByIdentifier(this LantavoMediaInfo mediaInfo,
                                                                       LantavoMediaPrintModeIdentifier printModeId)
        {
            if (mediaInfo == null)
            {
                throw new ArgumentNullException("mediaInfo");
            }
            if (printModeId == null)
            {
                throw new ArgumentNullException("printModeId");
            }
            // Each step below narrows the media info through version, colorant compatibility and
            // print mode, and the method returns null as soon as any step finds nothing. The
            // colorant step takes the first compatibility whose ColorantTypes include all bits of
            // the requested colorant type.
            LantavoPrintModeVersion printMode = null;
            // Get corresponding media info version by id
            var mediaInfoVersion =
                mediaInfo.MediaInfoVersions.FirstOrDefault(x => x.Id == printModeId.MediaVersionId);
            if (mediaInfoVersion != null)
            {
                // Get corresponding color compatibility by color type
                LantavoMediaColorantCompatibility mediaColorantCompatibe =
                    mediaInfoVersion.MediaColorantCompatibilities.FirstOrDefault(
                        x => x.ColorantTypes.HasFlag(printModeId.ColorantType));
                if (mediaColorantCompatibe != null)
                {
                    // Get corresponding print mode by id
                    var tempPrintMode =
                        mediaColorantCompatibe.PrintModes.FirstOrDefault(x => x.Id == printModeId.PrintModeId);
                    if (tempPrintMode != null)
                    {
                        // Get corresponding print mode version by id
                        printMode =
                            tempPrintMode.PrintModeVersions.FirstOrDefault(
                                x => x.Id == printModeId.PrintModeVersionId);
                    }
                }
            }
            return printMode;
        }

        /// <summary>
        /// Resolves a print mode version by colorant type and print mode id within the media info
        /// version that has the highest Id, preferring the active version of that print mode.
        /// </summary>
        public static LantavoPrintModeVersion CorrespondingPrintModeVersion(this LantavoMediaInfo mediaInfo,
                                                                        LantavoColorantTypes colorantType, int printModeId)
        {
            if (mediaInfo == null)
            {
                throw new ArgumentNullException("mediaInfo");
            }
            LantavoPrintModeVersion printMode = null;
            // The version with the largest Id is selected; First throws InvalidOperationException
            // when MediaInfoVersions is empty.
            var mediaInfoVersion =
                mediaInfo.MediaInfoVersions.First(
                    x => x.Id == mediaInfo.MediaInfoVersions.Max(y => y.Id));
            if (mediaInfoVersion != null)
            {
                // The first compatibility whose ColorantTypes contain all bits of colorantType is
                // used; later ones are not consulted.
                LantavoMediaColorantCompatibility mediaColorantCompatibe =
                    mediaInfoVersion.MediaColorantCompatibilities.FirstOrDefault(
                        x => x.ColorantTypes.HasFlag(colorantType));
                if (mediaColorantCompatibe != null)
                {
                    var tempPrintMode = mediaColorantCompatibe.PrintModes.FirstOrDefault(x => x.Id == printModeId);
                    if (tempPrintMode != null)
                    {
                        // The active version is preferred; the result stays null when the mode or
                        // compatibility is not found.
                        printMode = tempPrintMode.PrintModeVersions.FirstOrDefault(x => x.IsActive);
                        if (printMode == null)
                        {
                            LantavoTracer.TraceWarning(
                                "Could not detect active version for {0}, {1}, {2}. Take first version instead.",
                                mediaInfo.PhysicalPath, colorantType, printModeId);
                            // Without an active version, a warning is traced and the first listed
                            // version is used, which is null only when the mode has no versions.
                            printMode = tempPrintMode.PrintModeVersions.FirstOrDefault();
                        }
                    }
                }
            }
            return printMode;
        }

        /// <summary>
        ///     Get Printmodes corresponding to an id.
        /// </summary>
        /// <param name="mediaInfo">Media type for that color type the id is to be searched.</param>
        /// <param name="printModeId">Id to be searched.</param>
        /// <returns>Found printmodes.</returns>
        /// <exception cref="ArgumentNullException">If passed parameter mediaInfo is null.</exception>
        public static LantavoPrintMode PrintModeByIdentifier(this LantavoMediaInfo mediaInfo,
                                                         LantavoMediaPrintModeIdentifier printModeId)
        {
            if (mediaInfo == null)
            {
                throw new ArgumentNullException("mediaInfo");
            }
            if (printModeId == null)
            {
                throw new ArgumentNullException("printModeId");
            }
            // Same lookup chain as PrintModeVersionByIdentifier, stopping at the print mode, so
            // the PrintModeVersionId part of the identifier is ignored; any step that finds
            // nothing leaves the result null.
            LantavoPrintMode printMode = null;
            // Get corresponding media info version by id
            var mediaInfoVersion =
                mediaInfo.MediaInfoVersions.FirstOrDefault(x => x.Id == printModeId.MediaVersionId);
            if (mediaInfoVersion != null)
            {
                // Get corresponding color compatibility by color type
                LantavoMediaColorantCompatibility mediaColorantCompatibe =
                    mediaInfoVersion.MediaColorantCompatibilities.FirstOrDefault(
                        x => x.ColorantTypes.HasFlag(printModeId.ColorantType));
                if (mediaColorantCompatibe != null)
                {
                    // Get corresponding print mode by id
                    printMode =
                        mediaColorantCompatibe.PrintModes.FirstOrDefault(x => x.Id == printModeId.PrintModeId);
                }
            }
            return printMode;
        }

        #endregion

        /// <summary>
        /// Both the Id and the TagType must match; equal ids with different tag types count as
        /// different.
        /// </summary>
        public static bool IsSameIdAndTagType(this ILantavoIdAndTagType current, int id, LantavoTagType tagType)
        {
            if (current == null)
            {
                throw new ArgumentNullException("current");
            }
            return current.Id == id && current.TagType == tagType;
        }

        public static bool IsSameIdAndTagType(this ILantavoIdAndTagType current, ILantavoIdAndTagType other)
        {
            if (current == null)
            {
                throw new ArgumentNullException("current");
            }
            // A null other never matches, rather than throwing.
            return other != null && IsSameIdAndTagType(current, other.Id, other.TagType);
        }

        /// <summary>
        /// Fills missing filters and then sets default black and white point values for the color
        /// space. This is applied to BlackWhitePoint even when the filter already existed before
        /// the call.
        /// </summary>
        public static T CreateFilters<T>(this T instance, LantavoColorManagementColorSpace colorManagementColorSpace) where T : LantavoFilterChain
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            // Must run first, because it guarantees BlackWhitePoint is non-null for the next line.
            CreateFilters(instance);
            instance.BlackWhitePoint.SetDefaultBlackWhitePointValues(colorManagementColorSpace);
            return instance;
        }

        /// <summary>
        /// Creates a default instance for each of the nine filters that is null and leaves existing
        /// ones untouched, so calling it twice does not replace anything. The instance is returned
        /// for chaining.
        /// </summary>
        public static T CreateFilters<T>(this T instance) where T : LantavoFilterChain
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            instance.AutoThreshold = instance.AutoThreshold ?? new LantavoFilterAutoThreshold();
            instance.BlackWhitePoint = instance.BlackWhitePoint ?? new LantavoFilterBlackWhitePoint();
            instance.ColorExchange = instance.ColorExchange ?? new LantavoFilterColorExchange();
            instance.GammaAdjust = instance.GammaAdjust ?? new LantavoFilterGammaAdjust();
            instance.GreyCorrection = instance.GreyCorrection ?? new LantavoFilterGreyCorrection();
            instance.ModifyMonochrome = instance.ModifyMonochrome ?? new LantavoFilterModifyMonochrome();
            instance.SharpSmooth = instance.SharpSmooth ?? new LantavoFilterSharpSmooth();
            instance.SnapBlackWhite = instance.SnapBlackWhite ?? new LantavoFilterSnapBlackWhite();
            instance.SnapGrey = instance.SnapGrey ?? new LantavoFilterSnapGrey();
            return instance;
        }

        /// <summary>
        /// Counterpart of CreateFilters: clears all nine filter references and returns the same
        /// instance for chaining.
        /// </summary>
        public static T NullifyFilters<T>(this T instance) where T : LantavoFilterChain
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            instance.AutoThreshold = null;
            instance.BlackWhitePoint = null;
            instance.ColorExchange = null;
            instance.GammaAdjust = null;
            instance.GreyCorrection = null;
            instance.ModifyMonochrome = null;
            instance.SharpSmooth = null;
            instance.SnapBlackWhite = null;
            instance.SnapGrey = null;
            return instance;
        }

        public static bool IsPublicVisibleActive(this ILantavoListEntry listEntry)
        {
            if (listEntry == null)
            {
                throw new ArgumentNullException("listEntry");
            }
            // An entry counts only if it is active and visible and not private; a single failing
            // condition excludes it.
            return listEntry != null && listEntry.IsActive && listEntry.IsVisible && !listEntry.IsPrivate;
        }

        /// <summary>
        /// Tells whether the collection holds a different entry that clashes with listEntry, either
        /// by display name or by content.
        /// </summary>
        public static bool CollectionContainsEqualElement<T>(this T listEntry, IEnumerable<T> listOfEntries)
            where T : ILantavoListEntry
        {
            if (listEntry == null)
            {
                throw new ArgumentNullException("listEntry");
            }
            if (listOfEntries == null)
            {
                throw new ArgumentNullException("listOfEntries");
            }

            // Entries with the same Id and TagType are skipped, so listEntry itself may be in the
            // collection without counting as a clash. Names are compared ordinally ignoring case,
            // so "Paper" and "PAPER" clash; String.Compare treats two null names as equal.
            // Otherwise ContentEquals decides.
            var element =
                listOfEntries.FirstOrDefault(
                    item =>
                    !listEntry.IsSameIdAndTagType(item) &&
                    (String.Compare(listEntry.DisplayName, item.DisplayName, StringComparison.OrdinalIgnoreCase) == 0 ||
                     listEntry.ContentEquals(item)));
            return element != null;
        }

        #region Flags

        /// <summary>
        /// True when the two job type flag sets share at least one bit.
        /// </summary>
        public static bool HasAny(this LantavoJobTypes current, LantavoJobTypes other)
        {
            return (current & other) != LantavoJobTypes.Undefined;
        }

        /// <summary>
        /// True when the two client type flag sets share at least one bit.
        /// </summary>
        public static bool HasAny(this LantavoClientTypes current, LantavoClientTypes other)
        {
            return (current & other) != LantavoClientTypes.Undefined;
        }

        #endregion

        #region ILantavoProviders related extensions for JobSubsets and Jobs

        /// <summary>
        /// Sets providers on a monitoring subset and on all of its descendants, depth-first; it is
        /// not declared as an extension and must be called as a static method.
        /// </summary>
        public static void SetProvidersRecursively(LantavoUnitaryJobSubsetPropertiesBase item, ILantavoProviders providers)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            item.Providers = providers;
            if (item.Children != null)
            {
                foreach (ILantavoJobMonitorListItem child in item.Children)
                {
                    // Each child is cast explicitly, so a child that is not a
                    // LantavoUnitaryJobSubsetPropertiesBase throws InvalidCastException.
                    SetProvidersRecursively((LantavoUnitaryJobSubsetPropertiesBase)child, providers);
                }
            }
        }

        /// <summary>
        /// Sets providers on a job creation item and all its descendants, then on the item's
        /// attached settings that are not part of the child tree.
        /// </summary>
        public static void SetProvidersRecursively(this LantavoUnitaryJobPropertiesBase item, ILantavoProviders providers)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            item.Providers = providers;
            if (item.Children != null)
            {
                foreach (ILantavoJobCreationListItem child in item.Children)
                {
                    // Children are processed before this item's own attached settings, and a child
                    // of another type throws InvalidCastException at the cast.
                    SetProvidersRecursively((LantavoUnitaryJobPropertiesBase)child, providers);
                }
            }

            // Only one of the attached settings applies, chosen by concrete type: accounting for a
            // job item, scan settings for a file, finishing for an area. Other node types end here
            // after their children, and an attached setting that is null is skipped.
            var jobItem = item as LantavoJobItem;
            if (jobItem != null)
            {
                if (jobItem.AccountingSetting != null)
                {
                    jobItem.AccountingSetting.Providers = providers;
                }
                return;
            }
            var jobFile = item as LantavoJobFile;
            if (jobFile != null)
            {
                if (jobFile.ScanSetting != null)
                {
                    jobFile.ScanSetting.Providers = providers;
                }
                return;
            }
            var jobArea = item as LantavoJobArea;
            if (jobArea != null && jobArea.Finishing != null)
            {
                jobArea.Finishing.Providers = providers;
            }
        }
        #endregion
    }
}

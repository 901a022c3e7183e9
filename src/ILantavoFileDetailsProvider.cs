namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// An ILantavoFileDetailsProvider has the capability to provide the file details of a LantavoJobFile.
    /// </summary>
    /// <remarks>
    /// It is assumed that the file details will be pulled from a remote server
    /// using a remote procedure call.
    /// </remarks>
    public interface ILantavoFileDetailsProvider
    {
        /// <summary>
        /// Requests extended file details for a given LantavoJobFile object.
        /// Upon a successful query, the file attribute of the request object is modified in place
        /// to contain extended file details. A PropertyChanged event is expected to be called in any case.
        /// </summary>
        /// <param name="jobFile">A LantavoJobFile without extended file details.</param>
        void RequestExtendedFileDetails(LantavoJobFile jobFile);

        /// <summary>
        /// Requests extended file details for a given LantavoJobPage object.
        /// Upon a successful query, the file attribute of the request object is modified in place
        /// to contain extended file details. A PropertyChanged event is expected to be called in any case.
        /// </summary>
        /// <param name="jobPage">A LantavoJobPage without extended file details.</param>
        void RequestExtendedFileDetails(LantavoJobPage jobPage);
    }
}

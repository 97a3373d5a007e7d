using System.Collections.Generic;

namespace Solrato.Platform20.Common.Despiker
{
    /// <summary>
    /// The event type selects which filter parameters apply. None is a member of its own; how it is
    /// handled is up to each implementation.
    /// </summary>
    public enum DespikerInjectEventType
    { 
        Standard,
        ExtraDespiking, 
        HighFlow,
        None 
      
    }


    /// <summary>
    /// This interface is to be implemented to provide filter information for the filter methods.
    /// </summary>
    public interface IFilterInfoProvider
    {
        /// <summary>
        /// Provides the start offset value based on the type of event
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        float GetStartOffsetFromEvent(DespikerInjectEventType type);

        /// <summary>
        /// Provides the length of the filter based on the type of event
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        float GetFilterLengthFromEvent(DespikerInjectEventType type);

        /// <summary>
        /// Provides the size of the despiking filter window based on the type of event
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        float GetFilterSizeFromEvent(DespikerInjectEventType type);
    }



    /// <summary>
    /// An interface for one filter setting including Start offset, filter length, and filter size.
    /// </summary>
    public interface IFilterSetting
    {
        /// <summary>
        /// Updates the filter settings using a dictionary whose key is the label of the parameter which belongs to the filter setting and the value is the new value.
        /// </summary>
        /// <param name="parameters"></param>
        void UpdateFilterSetting(Dictionary<string, float> parameters);

        /// <summary>
        /// Time in seconds after an event would be included in the filtering.
        /// </summary>
        float LengthToFilter { get; set; }

        /// <summary>
        /// Time in seconds after the event start that filtering will start.
        /// </summary>
        float StartOffsetFromEvent { get; set; }

        /// <summary>
        /// Time in seconds for the window used in the despiking filter.
        /// </summary>
        float FilterSize { get; set; }

        /// <summary>
        /// Get the Despiker window size in sample count
        /// </summary>
        /// <returns>Despiker window size in sample count</returns>
        int GetFilterSizeInSamples();
    }


    /// <summary>
    /// Gives the IFilterSetting that applies to one DespikerInjectEventType.
    /// </summary>
    public interface IFilterSettings
    {
        /// <summary>
        /// Returns one filter settings which has the applicable values based on the type.
        /// </summary>
        /// <param name="type">The type of the event the filtering will be applied</param>
        /// <returns>Filter settings that contain the parameter values that will be applied on corresponding event</returns>
        IFilterSetting GetFilterSetting(DespikerInjectEventType type);
    }
}

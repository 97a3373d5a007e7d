/*
 * Drives one reference-subtracted curve during a method run. It sets the curve up, gives it a
 * despiker, and relays each batch the curve computes to the base processor, followed by a report
 * point pass. Events from the curve's source keep it in step: inject corrections go to the
 * injection data manager, and flow-rate changes freeze the subtraction and reset its delay. Inject
 * start and end events feed the despiker with time, inject type and flow. FinishWork drops the
 * delay and finishes the curve before the base processor finishes its own work.
 */
namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Control.MethodRun.EventArgs;
    using Solrato.Platform20.Control.MethodRun.Metadata;
    using Solrato.Platform20.Control.MethodRun.SignalProcessing;

    internal class ReferenceCurveProcessor : CurveProcessor
    {
        private SensorgramDespikerForCurve _despiker;
        private float _currentFlow;

        public override bool IsInjectionDataDependent()
        {
            return true;
        }

        public override bool IsReferenceCurve
        {
            get { return true; }
        }

        public ReferenceCurveProcessor(int curveId, MethodRunManager runManager, CycleProcessor cycleProcessor, ReferenceSubtractedCurve referenceCurve, List<TaggedMetadata> unfilteredCurveMetaDataList)
            : base(curveId, runManager, cycleProcessor)
        {
            // The properties are built from the command manager and the curve, and their name is
            // written back onto the curve before the curve is stored and announced in the start
            // event.
            CurveProperties props = new CurveProperties(runManager.CommandManager, referenceCurve);
            referenceCurve.Name = props.Name;

            this.Curve = referenceCurve;

            CurveStartedEventArgs eventData = new CurveStartedEventArgs(
                ClientCurveDataSlot,
                referenceCurve,
                props,
                ExtractCurveRelatedMetaData(referenceCurve, unfilteredCurveMetaDataList));

            CurveCommandIndex = 0;
            this._currentFlow = 0.0f;

            this.FinishCurveInitialization(eventData);
            
            bool timeCorrected = referenceCurve.SourceCurve.IsTimeCorrected;

            // The despiker is set up from the source curve: whether it is time corrected, its x
            // spacing, and the curve name with non-alphanumeric characters removed. The same
            // instance is given to the curve, so the curve filters and flushes through it.
            this._despiker = cycleProcessor.CreateSensorgramDesikerForCurve(timeCorrected, referenceCurve.SourceCurve.DeltaX, Mdl.RemoveNonAlphaNumericCharacters(referenceCurve.Name));
            referenceCurve.Despiker = this._despiker;

            referenceCurve.CurveValuesAdded += new EventHandler<InternalCurveValuesAddedEventArgs>(this.CurveValuesAdded);
            referenceCurve.SourceCurve.InjectEventCorrected += new EventHandler<InternalInjectEventCorrectedEventArgs>(this.SourceCurveInjectEventCorrected);
            referenceCurve.SourceCurve.NewCurveFlowRate += new EventHandler<InternalNewCurveFlowRateEventArgs>(this.SourceCurveNewCurveFlowRate);

            // The initial delay is the source's largest event alignment delay. The DelayTime
            // setter already runs one calculation pass, and the explicit call below runs another
            // once automatic calculation is on.
            referenceCurve.DelayTime = referenceCurve.SourceCurve.MaxEventAlignmentDelayTime;
            referenceCurve.EnableAutomaticCalculation = true;
            referenceCurve.CalculateNewPoints();
        }

        protected override void HandleInjectStart(CycleEvent cycleEvent)
        {
            base.HandleInjectStart(cycleEvent);
            // The flow from the event, as TryGetFlow leaves it, is kept in the field and passed to
            // the despiker with the event time and inject type.
            cycleEvent.TryGetFlow(out _currentFlow);
            this._despiker.AddInjectEvent(cycleEvent.Time, cycleEvent.InjectType, _currentFlow, true);
        }

        protected override void HandleInjectEnd(CycleEvent cycleEvent)
        {
            base.HandleInjectEnd(cycleEvent);
            // Same handling as inject start: the flow at the end event goes to the despiker with
            // its time and type.
            cycleEvent.TryGetFlow(out _currentFlow);
            this._despiker.AddInjectEvent(cycleEvent.Time, cycleEvent.InjectType, _currentFlow, true);
        }

        private void CurveValuesAdded(object sender, InternalCurveValuesAddedEventArgs e)
        {
            // CurrentTime follows the last x of the batch. An empty batch leaves it as it was but
            // is still forwarded and still triggers the report point pass.
            if (e.XValues.Count >= 1)
            {
                this.CurrentTime = e.XValues[e.XValues.Count - 1];
            }

            this.OnCurveDataAdded(e.XValues.ToArray(), e.YValues.ToArray(), null);
            this.CalculateAndRelayPendingReportPoints();
        }

        private void SourceCurveInjectEventCorrected(object sender, InternalInjectEventCorrectedEventArgs e)
        {
            this.InjectionDataManager.HandleInjectionStartCorrection(e.UncorrectedTime, e.CorrectedTime);
        }

        private void SourceCurveNewCurveFlowRate(object sender, InternalNewCurveFlowRateEventArgs e)
        {
            var curve = (ReferenceSubtractedCurve)this.Curve;

            // Freeze updates until the last x value of the SourceCurve has moved beyond 
            // this point in time. Add 200ms of slack to make sure the last point of the 
            // old flowrate will be included. Otherwise, the reference subtracted curve 
            // would have a gap in the sensorgram, since the sensorgram curve is not 
            // updated while it waits for the source curve to 'catch up'.
            curve.FreezeUpdatesUntilSourceLastX = e.FromTime + 0.2f;
            // The freeze is set before DelayTime because the DelayTime setter runs a calculation
            // pass that reads the freeze. For example, a change at FromTime 12.0 holds the curve
            // back until the source's last x reaches 12.2.
            curve.DelayTime = e.MaxEventAlignmentDelayTime;
        }

        internal override void FinishWork()
        {
            var curve = (ReferenceSubtractedCurve)this.Curve;
            // A zero delay makes the setter's pass stop waiting for source data ahead of the last
            // point. Finish then drains the rest and flushes the despiker before the base work
            // ends.
            curve.DelayTime = 0.0f;
            curve.Finish();

            base.FinishWork();
        }
    }
}

/*
 * Holds the autopilot settings of one flight as read from the "Autopilot.0" section of a
 * SimIniData, lets the rest of the program change them through properties, and writes them back
 * with Save. The parsing constructor fills every field from that section. Each property setter
 * stores its value and raises the owning Flight's IsDirty flag. Save emits the same keys in the
 * same order, so a load followed by a Save round-trips the section's key set. The parameterless
 * constructor gives the object its own new Flight, so setters always have a flight to mark dirty.
 */
using System;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Model
{
    public class AircraftAutopilot
    {
        /// <summary>
        /// Flight whose IsDirty flag the setters raise; neither Save nor the parsing reads in the
        /// constructor use it.
        /// </summary>
        private Flight parentFlight;

        private Boolean masterSwitch;//“MasterSwitch”, “WingLeveler”, “Nav1Lock”, “HeadingLock”, “HeadingValue”, “AltitudeLock”, “AltitudeValue”, “AttitudeHold”, “AirspeedValue”, “AirspeedHold”, “MachHold”, “MachValue”, “VerticalSpeedHold”, “VerticalSpeedValue”, “RPMHold”, “RPMValue”, “GlideSlopeHold”, “ApproachHold”, “BackCourseHold”, “YawDamper”, “ToGa”, “AutoThrottleArm”, “GPSDrivesNAV1”, “IsUsedForLesson”
        private Boolean wingLeveler;
        private Boolean nav1Lock;
        private Boolean headingLock;
        /// <summary>
        /// Heading in whole degrees. The property setter keeps it in 0..359 for inputs from -360
        /// upward, but the parsing constructor stores the file value unchanged.
        /// </summary>
        private int headingValue;
        private Boolean altitudeLock;
        /// <summary>
        /// Kept as int, although the file value is read as a double and written back as a double;
        /// see the constructor and Save.
        /// </summary>
        private int altitudeValue;
        private Boolean attitudeHold;
        private Boolean airspeedHold;
        private double airspeedValue;
        private Boolean machHold;
        private double machValue;
        private Boolean verticalSpeedHold;
        /// <summary>
        /// Kept as int, read as int and written back as a double by Save.
        /// </summary>
        private int verticalSpeedValue;
        private Boolean rpmHold;
        private double rpmValue;
        private Boolean glideSlopeHold;
        private Boolean approachHold;
        private Boolean backCourseHold;
        private Boolean yawDamper;
        private Boolean toGa;
        private Boolean autoThrottleArm;
        private Boolean gpsDrivesNav1;
        private Boolean isUsedForLesson;


        /// <summary>
        /// Builds an autopilot with every flag false and every value zero, owning a fresh Flight so
        /// that setters can raise IsDirty without a caller-supplied flight.
        /// </summary>
        public AircraftAutopilot()
        {
            this.parentFlight = new Flight();
        }

        /// <summary>
        /// Reads each key of the "Autopilot.0" section with the type of its field; what happens for
        /// a missing or malformed key is decided by SimIniData.Read.
        /// </summary>
        public AircraftAutopilot(SimIniData parsedData, Flight parentFlight)
        {
            // Fields below are assigned directly rather than through the properties, so filling
            // them from the file does not mark this flight dirty.
            this.parentFlight = parentFlight;
            this.masterSwitch = parsedData.Read<Boolean>("Autopilot.0", "MasterSwitch");
            this.wingLeveler = parsedData.Read<Boolean>("Autopilot.0", "WingLeveler");
            this.nav1Lock = parsedData.Read<Boolean>("Autopilot.0", "Nav1Lock");
            this.headingLock = parsedData.Read<Boolean>("Autopilot.0", "HeadingLock");
            this.headingValue = parsedData.Read<int>("Autopilot.0", "HeadingValue");
            this.altitudeLock = parsedData.Read<Boolean>("Autopilot.0", "AltitudeLock");
            // The altitude is read as a double and rounded to the nearest int, with halves going
            // to the even neighbour as Convert.ToInt32 does: 3500.4 gives 3500, 3500.5 gives 3500,
            // 3501.5 gives 3502. A value outside int range makes Convert throw OverflowException.
            this.altitudeValue = System.Convert.ToInt32( parsedData.Read<double>("Autopilot.0", "AltitudeValue"));
            this.attitudeHold = parsedData.Read<Boolean>("Autopilot.0", "AttitudeHold");
            this.airspeedValue = parsedData.Read<double>("Autopilot.0", "AirspeedValue");
            this.airspeedHold = parsedData.Read<Boolean>("Autopilot.0", "AirspeedHold");
            this.machHold = parsedData.Read<Boolean>("Autopilot.0", "MachHold");
            this.machValue = parsedData.Read<double>("Autopilot.0", "MachValue");
            this.verticalSpeedHold = parsedData.Read<Boolean>("Autopilot.0", "VerticalSpeedHold");
            // Vertical speed is read straight as int, with no rounding step like the one applied
            // to altitude.
            this.verticalSpeedValue = parsedData.Read<int>("Autopilot.0", "VerticalSpeedValue");
            this.rpmHold = parsedData.Read<Boolean>("Autopilot.0", "RPMHold");
            this.rpmValue = parsedData.Read<double>("Autopilot.0", "RPMValue");
            this.glideSlopeHold = parsedData.Read<Boolean>("Autopilot.0", "GlideSlopeHold");
            this.approachHold = parsedData.Read<Boolean>("Autopilot.0", "ApproachHold");
            this.backCourseHold = parsedData.Read<Boolean>("Autopilot.0", "BackCourseHold");
            this.yawDamper = parsedData.Read<Boolean>("Autopilot.0", "YawDamper");
            this.toGa = parsedData.Read<Boolean>("Autopilot.0", "ToGa");
            this.autoThrottleArm = parsedData.Read<Boolean>("Autopilot.0", "AutoThrottleArm");
            this.gpsDrivesNav1 = parsedData.Read<Boolean>("Autopilot.0", "GPSDrivesNAV1");
            this.isUsedForLesson = parsedData.Read<Boolean>("Autopilot.0", "IsUsedForLesson");
        }

        /// <summary>
        /// Writes every field into f under the same section and keys the parsing constructor reads,
        /// so loading and then saving keeps the section's key set. The int fields (heading,
        /// altitude, vertical speed) are widened to double on write, e.g. heading 270 goes through
        /// Write&lt;double&gt; as 270.0; its text form is up to SimIniData. Save changes only f and
        /// leaves the flight's IsDirty flag as it is.
        /// </summary>
        public void Save(SimIniData f)
        {
            //masterSwitch
            f.Write<Boolean>("Autopilot.0", "MasterSwitch", this.masterSwitch);
            //wingLeveler
            f.Write<Boolean>("Autopilot.0", "WingLeveler", this.wingLeveler);
            //nav1Lock
            f.Write<Boolean>("Autopilot.0", "Nav1Lock", this.nav1Lock);
            //headingLock
            f.Write<Boolean>("Autopilot.0", "HeadingLock", this.headingLock);
            //headingValue
            f.Write<double>("Autopilot.0", "HeadingValue", this.headingValue);
            //altitudeLock
            f.Write<Boolean>("Autopilot.0", "AltitudeLock", this.altitudeLock);
            //altitudeValue
            f.Write<double>("Autopilot.0", "AltitudeValue", this.altitudeValue);
            //attitudeHold
            f.Write<Boolean>("Autopilot.0", "AttitudeHold", this.attitudeHold);
            //airspeedValue
            f.Write<double>("Autopilot.0", "AirspeedValue", this.airspeedValue);
            //airspeedHold
            f.Write<Boolean>("Autopilot.0", "AirspeedHold", this.airspeedHold);
            //machHold
            f.Write<Boolean>("Autopilot.0", "MachHold", this.machHold);
            //machValue
            f.Write<double>("Autopilot.0", "MachValue", this.machValue);
            //verticalSpeedHold
            f.Write<Boolean>("Autopilot.0", "VerticalSpeedHold", this.verticalSpeedHold);
            //verticalSpeedValue
            f.Write<double>("Autopilot.0", "VerticalSpeedValue", this.verticalSpeedValue);
            //rpmHold
            f.Write<Boolean>("Autopilot.0", "RPMHold", this.rpmHold);
            //rpmValue
            f.Write<double>("Autopilot.0", "RPMValue", this.rpmValue);
            //glideSlopeHold
            f.Write<Boolean>("Autopilot.0", "GlideSlopeHold", this.glideSlopeHold);
            //approachHold
            f.Write<Boolean>("Autopilot.0", "ApproachHold", this.approachHold);
            //backCourseHold
            f.Write<Boolean>("Autopilot.0", "BackCourseHold", this.backCourseHold);
            //yawDamper
            f.Write<Boolean>("Autopilot.0", "YawDamper", this.yawDamper);
            //toGa
            f.Write<Boolean>("Autopilot.0", "ToGa", this.toGa);
            //autoThrottleArm
            f.Write<Boolean>("Autopilot.0", "AutoThrottleArm", this.autoThrottleArm);
            //gpsDrivesNav1
            f.Write<Boolean>("Autopilot.0", "GPSDrivesNAV1", this.gpsDrivesNav1);
            //isUsedForLesson
            f.Write<Boolean>("Autopilot.0", "IsUsedForLesson", this.isUsedForLesson);
        }

        /// <summary>
        /// Each setter below stores the value and sets parentFlight.IsDirty to true even when the
        /// new value equals the old one, so reassigning the same value still marks the flight as
        /// changed.
        /// </summary>
        public Boolean IsUsedForLesson
        {
            get { return this.isUsedForLesson; }
            set { this.isUsedForLesson = value; parentFlight.IsDirty = true; }
        }
        public Boolean GpsDrivesNav1
        {
            get { return this.gpsDrivesNav1; }
            set { this.gpsDrivesNav1 = value; parentFlight.IsDirty = true; }
        }
        public Boolean AutoThrottleArm
        {
            get { return this.autoThrottleArm; }
            set { this.autoThrottleArm = value; parentFlight.IsDirty = true; }
        }
        public Boolean ToGa
        {
            get { return this.toGa; }
            set { this.toGa = value; parentFlight.IsDirty = true; }
        }
        public Boolean YawDamper
        {
            get { return this.yawDamper; }
            set { this.yawDamper = value; parentFlight.IsDirty = true; }
        }
        public Boolean BackCourseHold
        {
            get { return this.backCourseHold; }
            set { this.backCourseHold = value; parentFlight.IsDirty = true; }
        }
        public Boolean ApproachHold
        {
            get { return this.approachHold; }
            set { this.approachHold = value; parentFlight.IsDirty = true; }
        }
        public Boolean GlideslopeHold
        {
            get { return this.glideSlopeHold; }
            set { this.glideSlopeHold = value; parentFlight.IsDirty = true; }
        }
        public double RpmValue
        {
            get { return this.rpmValue; }
            set { this.rpmValue = value; parentFlight.IsDirty = true; }
        }
        public Boolean RpmHold
        {
            get { return this.rpmHold; }
            set { this.rpmHold = value; parentFlight.IsDirty = true; }
        }
        public int VerticalSpeedValue
        {
            get { return this.verticalSpeedValue; }
            set { this.verticalSpeedValue = value; parentFlight.IsDirty = true; }
        }
        public Boolean VerticalSpeedHold
        {
            get { return this.verticalSpeedHold; }
            set { this.verticalSpeedHold = value; parentFlight.IsDirty = true; }
        }
        public double MachValue
        {
            get { return this.machValue; }
            set { this.machValue = value; parentFlight.IsDirty = true; }
        }
        public Boolean MachHold
        {
            get { return this.machHold; }
            set { this.machHold = value; parentFlight.IsDirty = true; }
        }
        public double AirspeedValue
        {
            get { return this.airspeedValue; }
            set { this.airspeedValue = value; parentFlight.IsDirty = true; }
        }
        public Boolean AirspeedHold
        {
            get { return this.airspeedHold; }
            set { this.airspeedHold = value; parentFlight.IsDirty = true; }
        }
        public Boolean AttitudeHold
        {
            get { return this.attitudeHold; }
            set { this.attitudeHold = value; parentFlight.IsDirty = true; }
        }
        /// <summary>
        /// Unlike HeadingValue, no range is applied here; any int is stored as given.
        /// </summary>
        public int AltitudeValue
        {
            get { return this.altitudeValue; }
            set { this.altitudeValue = value; parentFlight.IsDirty = true; }
        }
        public Boolean AltitudeLock
        {
            get { return this.altitudeLock; }
            set { this.altitudeLock = value; parentFlight.IsDirty = true; }
        }
        public int HeadingValue
        {
            get { return this.headingValue; }
            // Normalizes the heading into 0..359: -90 gives 270 % 360 = 270, 360 gives 0, 370
            // gives 10. Inputs below -360 stay negative, e.g. -400 gives -40 % 360 = -40, because
            // the C# remainder keeps the sign of the dividend.
            set { this.headingValue = (value + 360) % 360; parentFlight.IsDirty = true; }
        }
        public Boolean HeadingLock
        {
            get { return this.headingLock; }
            set { this.headingLock = value; parentFlight.IsDirty = true; }
        }
        public Boolean Nav1Lock
        {
            get { return this.nav1Lock; }
            set { this.nav1Lock = value; parentFlight.IsDirty = true; }
        }
        public Boolean WingLeveler
        {
            get { return this.wingLeveler; }
            set { this.wingLeveler = value; parentFlight.IsDirty = true; }
        }
        public Boolean MasterSwitch
        {
            get { return this.masterSwitch; }
            set { this.masterSwitch = value; parentFlight.IsDirty = true; }
        }
    }
}

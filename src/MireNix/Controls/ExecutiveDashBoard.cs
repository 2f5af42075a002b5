/*
 * Builds a fixed three-part gauge dashboard: a ratio gauge container docked left, a percentage
 * gauge container docked right, and a main gauge container filling the space between. The
 * constructor calls InitializeOtherComponents, which creates the panels and containers and fills
 * each container through factory methods. Those methods return freshly configured Dundas gauges,
 * scales, colour ranges, pointers and labels. Every gauge built here gets a "Goal" marker and a
 * "Default" needle, both starting at zero, and each label is tied to its gauge by a
 * "CircularGauges.<name>" parent path. The three containers are exposed through read-only
 * properties, and SetPointerValue moves a pointer found by gauge name and pointer name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MireNix;
using MireNix.Base;

using Dundas.Gauges.WinControl;

namespace MireNix.Controls
{
	/// <summary>
	/// Summary description for ExecutiveDashBoard.
	/// </summary>
	public class ExecutiveDashBoard : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stored by the write-only Project setter; no getter exposes it.
        /// </summary>
        private Project project;

        public Project Project
        {
            set
            {
                project = value;
            }
        }

        /// <summary>
        /// Selects the direction of a ratio gauge's colour bands: Normal puts red on 0–1 and green
        /// on 1–2, and Reverse swaps them so green covers 0–1 and red covers 1–2.
        /// </summary>
        private enum SwitchType { Normal, Reverse };

        /// <summary>
        /// Tells RatioGauge which scale and ranges to attach. A Main value matches neither case of
        /// its switch, so such a gauge would get pointers but no scale; main gauges are built by
        /// MainGauge instead.
        /// </summary>
        private enum GaugeType { Ratio, Percentage, Main };

		public ExecutiveDashBoard()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Creates every child panel and gauge container, so the gauge properties already
            // return live instances when the constructor finishes.
            InitializeOtherComponents();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion

		#region Declarations
		#region Declaration of Panels
		/// <summary>
		/// Hosts gaugeContainer1 at the left edge; panelGaugePerc does the same for gaugeContainer2
		/// at the right edge.
		/// </summary>
		private System.Windows.Forms.Panel panelGaugeRatio;

        private System.Windows.Forms.Panel panelGaugePerc;

        /// <summary>
        /// Container 1 holds the ratio gauges, container 2 the percentage gauges, and container 3
        /// the main value gauges.
        /// </summary>
        private Dundas.Gauges.WinControl.GaugeContainer gaugeContainer1;
        private Dundas.Gauges.WinControl.GaugeContainer gaugeContainer2;
        private Dundas.Gauges.WinControl.GaugeContainer gaugeContainer3;


        /// <summary>
        /// Gives callers the right-hand container with the ROC, ROI, ROS and IROC gauges, for
        /// example to pass to pointer updates.
        /// </summary>
        public Dundas.Gauges.WinControl.GaugeContainer PercentageGauges
        {
            get
            {
                return this.gaugeContainer2;
            }
        }

        /// <summary>
        /// Gives callers the centre container with the NPV, PV, IRR and EIRR gauges.
        /// </summary>
        public Dundas.Gauges.WinControl.GaugeContainer MainGauges
        {
            get
            {
                return this.gaugeContainer3;
            }
        }

        /// <summary>
        /// Gives callers the left-hand container with the OpR, BCR, DV and DS gauges.
        /// </summary>
        public Dundas.Gauges.WinControl.GaugeContainer RatioGauges
        {
            get
            {
                return this.gaugeContainer1;
            }
        }

		#endregion
		#endregion
		#region Functions

        /// <summary>
        /// Creates the controls, nests them, and configures each container in turn. The final sizes
        /// come from docking rather than from the Location and Size values set along the way.
        /// </summary>
        private void InitializeOtherComponents()
		{
            this.panelGaugePerc = new System.Windows.Forms.Panel();
            this.panelGaugeRatio = new System.Windows.Forms.Panel();
            gaugeContainer1 = new Dundas.Gauges.WinControl.GaugeContainer();
		    gaugeContainer2 = new Dundas.Gauges.WinControl.GaugeContainer();
            gaugeContainer3 = new Dundas.Gauges.WinControl.GaugeContainer();

			// Layout is suspended on this panel and both side panels, and each container is put
			// into BeginInit, so the many property changes below do not trigger repeated layout
			// passes. The matching EndInit and ResumeLayout calls close the method.
			this.SuspendLayout();
            this.panelGaugePerc.SuspendLayout();
            this.panelGaugeRatio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer3)).BeginInit();

            #region Panels
			//
			// this
			// 
            this.BackColor = System.Drawing.SystemColors.Control;
            // The Fill-docked main container is added first and so gets the lowest index. WinForms
            // lays out docked children from the highest index down, so both side panels take their
            // 360 pixels first and the main container fills the rest: 1104 − 2 × 360 = 384, which
            // matches its Size below.
            this.Controls.Add(this.gaugeContainer3);
            this.Controls.Add(this.panelGaugePerc);
            this.Controls.Add(this.panelGaugeRatio);
            this.Location = new System.Drawing.Point(0, 22);
            this.Name = "panelGauge";
            this.Size = new System.Drawing.Size(1104, 190);
            this.TabIndex = 0;
            //
			// panelGaugePerc
			// 
            this.panelGaugePerc.Controls.Add(gaugeContainer2);
            // Once Dock is set, layout overrides the Location below. The x-coordinate of 744 is
            // 1104 − 360, which is where right docking puts the panel anyway.
            this.panelGaugePerc.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelGaugePerc.Location = new System.Drawing.Point(744, 0);
            this.panelGaugePerc.Name = "panelGaugePerc";
            this.panelGaugePerc.Size = new System.Drawing.Size(360, 190);
            this.panelGaugePerc.TabIndex = 2;
			//
            // panelGaugeRatio
			// 
            this.panelGaugeRatio.Controls.Add(gaugeContainer1);
            // Docking to the left pins this panel at x 0 with its 360-pixel width, so the Location
            // below is already what docking produces.
            this.panelGaugeRatio.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelGaugeRatio.Location = new System.Drawing.Point(0, 0);
            this.panelGaugeRatio.Name = "panelGaugeRatio";
            this.panelGaugeRatio.Size = new System.Drawing.Size(360, 190);
            this.panelGaugeRatio.TabIndex = 1;
            #endregion
            #region GaugeContainer 3 (MAIN)
            // 
            // gaugeContainer3
            // 
            SetGaugeContainer(gaugeContainer3);

            // Each main gauge is 25 wide (set in MainGauge), so X positions stepping by 25 place
            // the four gauges edge to edge across the container.
            gaugeContainer3.CircularGauges.Add(MainGauge("NPV", "Net Present Value", Convert.ToSingle(0), Convert.ToSingle(0)));
            gaugeContainer3.CircularGauges.Add(MainGauge("PV", "Present Value", Convert.ToSingle(25), Convert.ToSingle(0)));
            gaugeContainer3.CircularGauges.Add(MainGauge("IRR", "Internal Rate of Return", Convert.ToSingle(50), Convert.ToSingle(0)));
            gaugeContainer3.CircularGauges.Add(MainGauge("EIRR", "Equity Internal Rate of Return", Convert.ToSingle(75), Convert.ToSingle(0)));

            // Each parent path ends with the name of a gauge added above, so renaming a gauge
            // means changing its label's path as well.
            gaugeContainer3.Labels.Add(MainLabel("LabelNPV", "NPV", "CircularGauges.NPV"));
            gaugeContainer3.Labels.Add(MainLabel("LabelPV", "PV", "CircularGauges.PV"));
            gaugeContainer3.Labels.Add(MainLabel("LabelIRR", "IRR", "CircularGauges.IRR"));
            gaugeContainer3.Labels.Add(MainLabel("LabelEIRR", "EIRR", "CircularGauges.EIRR"));

            // These values match the 384-pixel centre slot, but the Fill dock set at the end of
            // this block decides the real bounds.
            this.gaugeContainer3.Location = new System.Drawing.Point(360, 0);
            this.gaugeContainer3.Name = "gaugeContainer3";
            this.gaugeContainer3.Size = new System.Drawing.Size(384, 190);
            this.gaugeContainer3.TabIndex = 2;
            this.gaugeContainer3.Dock = DockStyle.Fill;
			#endregion
            #region GaugeContainer 2 (Percentage Gauges)
            // The four percentage gauges, each 50 by 50 from RatioGauge, form a 2 × 2 grid at
            // (0,0), (50,0), (0,50) and (50,50).
            SetGaugeContainer(gaugeContainer2);
			//Percentage Gauges
            gaugeContainer2.CircularGauges.Add(RatioGauge("ROC", "Return on Costs", Convert.ToSingle(0), Convert.ToSingle(0), GaugeType.Percentage));
            // This gauge sits to the right of ROC in the top row.
            gaugeContainer2.CircularGauges.Add(RatioGauge("ROI", "Return on Investment", Convert.ToSingle(50), Convert.ToSingle(0), GaugeType.Percentage));            
            // This gauge starts the bottom row under ROC.
            gaugeContainer2.CircularGauges.Add(RatioGauge("ROS", "Return on Sales", Convert.ToSingle(0), Convert.ToSingle(50), GaugeType.Percentage));
            gaugeContainer2.CircularGauges.Add(RatioGauge("IROC", "Income Return on Costs", Convert.ToSingle(50), Convert.ToSingle(50), GaugeType.Percentage));

            // The percentage gauges reuse the ratio label layout, placing the label at (30,50)
            // inside each gauge.
            gaugeContainer2.Labels.Add(RatioLabel("LabelROC", "ROC", "CircularGauges.ROC"));
            gaugeContainer2.Labels.Add(RatioLabel("LabelROI", "ROI", "CircularGauges.ROI"));
            gaugeContainer2.Labels.Add(RatioLabel("LabelROS", "ROS", "CircularGauges.ROS"));
            gaugeContainer2.Labels.Add(RatioLabel("LabelIROC", "IROC", "CircularGauges.IROC"));

            // Fill docking inside panelGaugePerc overrides this location and size.
            this.gaugeContainer2.Location = new System.Drawing.Point(0, 0);
            this.gaugeContainer2.Name = "gaugeContainer2";
            this.gaugeContainer2.Size = new System.Drawing.Size(360, 190);
            this.gaugeContainer2.TabIndex = 1;
            this.gaugeContainer2.Dock = DockStyle.Fill;

			#endregion
            #region GaugeContainer 1 (Ratios Gauges)
			// 
            // gaugeContainer1
			// 
            SetGaugeContainer(gaugeContainer1);
			// Ratios
            gaugeContainer1.CircularGauges.Add(RatioGauge("OpR", "Operating ratio", Convert.ToSingle(0), Convert.ToSingle(0), GaugeType.Ratio)); //0,0
            // The "OpR" gauge added just above is matched by name in RatioGauge to reverse its
            // colour bands. Renaming it would give it the normal red-then-green order.
            gaugeContainer1.CircularGauges.Add(RatioGauge("BCR", "Benefit cost ratio", Convert.ToSingle(50), Convert.ToSingle(0), GaugeType.Ratio)); //50,0
            gaugeContainer1.CircularGauges.Add(RatioGauge("DV", "Debt to value ratio", Convert.ToSingle(0), Convert.ToSingle(50), GaugeType.Ratio)); //0,50
            gaugeContainer1.CircularGauges.Add(RatioGauge("DS", "Debt service coverage ratio", Convert.ToSingle(50), Convert.ToSingle(50), GaugeType.Ratio)); //50 50


            // Each label's parent path must match one of the four ratio gauge names above.
            gaugeContainer1.Labels.Add(RatioLabel("LabelOpR", "OpR", "CircularGauges.OpR"));
            gaugeContainer1.Labels.Add(RatioLabel("LabelBCR", "BCR", "CircularGauges.BCR"));
            gaugeContainer1.Labels.Add(RatioLabel("LabelDV", "DV", "CircularGauges.DV"));
            gaugeContainer1.Labels.Add(RatioLabel("LabelDS", "DS", "CircularGauges.DS"));




            // Fill docking inside panelGaugeRatio sizes this container to the panel's 360 × 190.
            this.gaugeContainer1.Location = new System.Drawing.Point(0, 0);
            this.gaugeContainer1.Name = "gaugeContainer1";
            this.gaugeContainer1.Size = new System.Drawing.Size(360, 190);
            this.gaugeContainer1.Dock = DockStyle.Fill;

            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gaugeContainer1)).EndInit();
            // Passing false resumes layout logic without forcing an immediate layout pass; the
            // pending layout happens when the control is next laid out.
            this.panelGaugePerc.ResumeLayout(false);
            this.panelGaugeRatio.ResumeLayout(false);
            this.ResumeLayout(false);

            #endregion
		}//End of Controls Initiailization

        /// <summary>
        /// Gives each container a black background and a plain rectangular frame, so the white
        /// labels and ticks drawn by the factories below stand out.
        /// </summary>
        private void SetGaugeContainer(Dundas.Gauges.WinControl.GaugeContainer gc)
        {

            gc.BackColor = System.Drawing.Color.Black;
            
            gc.BackFrame.Shape = Dundas.Gauges.WinControl.BackFrameShape.Rectangular;
            gc.BackFrame.Style = Dundas.Gauges.WinControl.BackFrameStyle.None;
        }

        /// <summary>
        /// Builds a 50 × 50 gauge at the given position and adds its two pointers. For Ratio it
        /// also adds two colour ranges and the 0–2 ratio scale. For Percentage it adds only the
        /// percentage scale, with no ranges.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularGauge RatioGauge(string name, string tooltip, float locationX, float locationY, GaugeType gaugeType)
        {
            Dundas.Gauges.WinControl.CircularGauge gauge = new Dundas.Gauges.WinControl.CircularGauge();

            gauge.Location.X = locationX;
            gauge.Location.Y = locationY;
            gauge.Name = name;
            gauge.ToolTip = tooltip;
            
            
            gauge.BackFrame.Shape = Dundas.Gauges.WinControl.BackFrameShape.AutoShape;
            gauge.BackFrame.Style = Dundas.Gauges.WinControl.BackFrameStyle.None;

            // The pivot is centred horizontally but lowered to 80, whereas MainGauge uses a
            // centred (50,50) pivot.
            gauge.PivotPoint.X = Convert.ToSingle(50);
            gauge.PivotPoint.Y = Convert.ToSingle(80);

            gauge.Size.Height = Convert.ToSingle(50);
            gauge.Size.Width = Convert.ToSingle(50);
            


            // Adds Goal first and then Default. SetPointerValue finds either one by these names,
            // so the names must stay as they are.
            gauge.Pointers.Add(GoalPointer());
            gauge.Pointers.Add(StandardGaugePointer());
            
            switch (gaugeType)
            {
                case GaugeType.Ratio:
                    // For Operating Ratio we need to Reverse the Color Bands.
                    if (name == "OpR")
                    {
                        // The bad range is added before the good one in both branches. Only the
                        // SwitchType passed in changes which value span each range covers.
                        gauge.Ranges.Add(RatioRangeBad(SwitchType.Reverse));
                        gauge.Ranges.Add(RatioRangeGood(SwitchType.Reverse));
                    }
                    else
                    {
                        gauge.Ranges.Add(RatioRangeBad(SwitchType.Normal));
                        gauge.Ranges.Add(RatioRangeGood(SwitchType.Normal));
                    }
                    // Only ratio gauges get RatioScale, whose maximum of 2 matches the 0–2 span
                    // covered by the ranges.
                    gauge.Scales.Add(RatioScale());
                    break;
                case GaugeType.Percentage:
                    // Percentage gauges get a scale but no coloured ranges.
                    gauge.Scales.Add(PercScale());
                    break;
            }
            
            return gauge;
        }

        #region Gauge Pointers
        /// <summary>
        /// Creates the red needle named "Default", starting at 0, drawn inside the scale with no
        /// visible border.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularPointer StandardGaugePointer()
        {
            Dundas.Gauges.WinControl.CircularPointer standardPointer = new Dundas.Gauges.WinControl.CircularPointer();
            standardPointer.BorderColor = System.Drawing.Color.Transparent;
            standardPointer.FillColor = System.Drawing.Color.Red;
            standardPointer.Name = "Default";
            standardPointer.Placement = Dundas.Gauges.WinControl.Placement.Inside;
            standardPointer.Value = Convert.ToDouble(0);
                        

            return standardPointer;
        }

        /// <summary>
        /// Creates the "Goal" marker: a 15-wide red rectangle placed across the scale, 10 units
        /// from it, starting at 0.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularPointer GoalPointer()
        {
            Dundas.Gauges.WinControl.CircularPointer standardPointer = new Dundas.Gauges.WinControl.CircularPointer();
            standardPointer.Name = "Goal";
            standardPointer.Type = Dundas.Gauges.WinControl.CircularPointerType.Marker;
            standardPointer.MarkerStyle = Dundas.Gauges.WinControl.MarkerStyle.Rectangle;
            standardPointer.Placement = Dundas.Gauges.WinControl.Placement.Cross;
            standardPointer.FillColor = System.Drawing.Color.Red;
            standardPointer.BorderColor = System.Drawing.Color.Transparent;
            standardPointer.Width = Convert.ToSingle(15);
            standardPointer.NeedleCapWidth = Convert.ToSingle(15);
            standardPointer.DistanceFromScale = Convert.ToSingle(10);
            standardPointer.Value = Convert.ToDouble(0);
            return standardPointer;
        }
        #endregion

        #region Ratios
        /// <summary>
        /// Creates the red band. Normal covers values 0 to 1 and widens from 2 to 5. Reverse covers
        /// 1 to 2 and narrows from 5 to 2, mirroring the Normal shape.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularRange RatioRangeBad(SwitchType st)
        {
            Dundas.Gauges.WinControl.CircularRange r1 = new Dundas.Gauges.WinControl.CircularRange();


            if (st == SwitchType.Normal)
            {
                r1.DistanceFromScale = Convert.ToSingle(-5);
                r1.EndValue = Convert.ToDouble(1);
                r1.EndWidth = Convert.ToSingle(5);
                r1.FillColor = System.Drawing.Color.Red;
                r1.Name = "Default";
                r1.StartValue = Convert.ToDouble(0);
                r1.StartWidth = Convert.ToSingle(2);
            }
            else
            {
                r1.DistanceFromScale = Convert.ToSingle(-5);
                r1.EndValue = Convert.ToDouble(2);
                r1.EndWidth = Convert.ToSingle(2);
                r1.FillColor = System.Drawing.Color.Red;
                r1.Name = "Default";
                r1.StartValue = Convert.ToDouble(1);
                r1.StartWidth = Convert.ToSingle(5);
            }
            
            return r1;
        }

        /// <summary>
        /// Creates the green band so that its width meets the red band's width of 5 at value 1.
        /// Normal runs 1 to 2 and widens from 5 to 10, so the whole band grows 2 → 5 → 10 from left
        /// to right. Reverse runs 0 to 1 and narrows from 10 to 5, so the band shrinks 10 → 5 → 2.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularRange RatioRangeGood(SwitchType st)
        {
            Dundas.Gauges.WinControl.CircularRange r2 = new Dundas.Gauges.WinControl.CircularRange();


            if (st == SwitchType.Normal)
            {
                r2.DistanceFromScale = Convert.ToSingle(-5);
                r2.EndValue = Convert.ToDouble(2);
                r2.EndWidth = Convert.ToSingle(10);
                // Only the gradient end colour is set, so the range starts from the library's
                // default fill colour and blends into dark green.
                r2.FillGradientEndColor = System.Drawing.Color.DarkGreen;
                r2.Name = "Range1";
                r2.StartValue = Convert.ToDouble(1);
                r2.StartWidth = Convert.ToSingle(5);
            }
            else
            {
                r2.DistanceFromScale = Convert.ToSingle(-5);
                r2.EndValue = Convert.ToDouble(1);
                r2.EndWidth = Convert.ToSingle(5);
                r2.FillGradientEndColor = System.Drawing.Color.DarkGreen;
                r2.Name = "Range1";
                r2.StartValue = Convert.ToDouble(0);
                r2.StartWidth = Convert.ToSingle(10);
            }
            
            return r2;
        }

        /// <summary>
        /// Builds a half-dial scale that starts at 90 degrees and sweeps 180, with radius 60 and a
        /// maximum of 2. Major ticks every 0.5 give labels at half-unit steps that line up with the
        /// range boundary at 1. Labels are drawn unrotated and in white.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularScale RatioScale()
        {
            Dundas.Gauges.WinControl.CircularScale s1 = new Dundas.Gauges.WinControl.CircularScale();
            s1.FillColor = System.Drawing.Color.LightSteelBlue;
            s1.LabelStyle.DistanceFromScale = Convert.ToSingle(4);
            s1.LabelStyle.RotateLabels = false;
            s1.LabelStyle.TextColor = System.Drawing.Color.White;
            s1.MajorTickMark.BorderColor = System.Drawing.Color.Transparent;
            s1.MajorTickMark.FillColor = System.Drawing.Color.White;
            s1.MajorTickMark.Interval = 0.5;
            s1.MajorTickMark.Shape = Dundas.Gauges.WinControl.MarkerStyle.Diamond;
            s1.MajorTickMark.Width = Convert.ToSingle(10);
            s1.Maximum = 2;
            s1.MinorTickMark.BorderColor = System.Drawing.Color.Transparent;
            s1.MinorTickMark.FillColor = System.Drawing.Color.White;
            s1.MinorTickMark.Width = Convert.ToSingle(2);
            s1.Name = "Default";
            s1.Radius = Convert.ToSingle(60);
            s1.ShadowOffset = Convert.ToSingle(0);
            s1.StartAngle = Convert.ToSingle(90);
            s1.SweepAngle = Convert.ToSingle(180);
            s1.Width = Convert.ToSingle(0);
            return s1;
        }

        /// <summary>
        /// Creates a 40 × 20 white label at (30,50) inside the gauge named by the parent path.
        /// Ratio and percentage gauges both use it.
        /// </summary>
        private Dundas.Gauges.WinControl.GaugeLabel RatioLabel(string name, string text, string parentGauge)
        {
            Dundas.Gauges.WinControl.GaugeLabel label = new Dundas.Gauges.WinControl.GaugeLabel();
            label.BackColor = System.Drawing.Color.Empty;
            label.BackGradientEndColor = System.Drawing.Color.Empty;
            label.BorderColor = System.Drawing.Color.Transparent;
            label.Location.X = Convert.ToSingle(30);
            label.Location.Y = Convert.ToSingle(50);
            label.Name = name;
            label.Parent = parentGauge;
            label.Size.Height = Convert.ToSingle(20);
            label.Size.Width = Convert.ToSingle(40);
            label.Text = text;
            label.TextColor = System.Drawing.Color.White;
            return label;
        }
        #endregion

        #region Main Gauges
        /// <summary>
        /// Builds a narrow, tall gauge (25 wide, 100 high) with a circular frame, a centred pivot,
        /// the Goal and Default pointers, and MainScale. It adds no colour ranges.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularGauge MainGauge(string name, string tooltip, float locationX, float locationY)
        {
            Dundas.Gauges.WinControl.CircularGauge gauge = new Dundas.Gauges.WinControl.CircularGauge();

            gauge.BackFrame.Shape = Dundas.Gauges.WinControl.BackFrameShape.Circular;
            gauge.BackFrame.Style = Dundas.Gauges.WinControl.BackFrameStyle.None;
            gauge.Location.X = locationX;
            gauge.Location.Y = locationY;
            gauge.Name = name;
            gauge.PivotPoint.X = Convert.ToSingle(50);
            gauge.PivotPoint.Y = Convert.ToSingle(50);
            gauge.Size.Height = Convert.ToSingle(100);
            gauge.Size.Width = Convert.ToSingle(25);
            gauge.ToolTip = tooltip;

            gauge.Pointers.Add(GoalPointer());
            gauge.Pointers.Add(StandardGaugePointer());

            gauge.Scales.Add(MainScale());

            return gauge;
        }

        /// <summary>
        /// Builds a scale from −1000 to 1000. No start or sweep angle is set, so the dial shape
        /// uses the library defaults, unlike the 90/180 half dials of the other scales.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularScale MainScale()
        {
            Dundas.Gauges.WinControl.CircularScale s1 = new Dundas.Gauges.WinControl.CircularScale();
            s1.LabelStyle.RotateLabels = false;
            s1.LabelStyle.TextColor = System.Drawing.Color.White;
            s1.MajorTickMark.BorderColor = System.Drawing.Color.Transparent;
            s1.MajorTickMark.FillColor = System.Drawing.Color.LightGray;
            s1.Maximum = 1000;
            s1.Minimum = -1000;
            s1.MinorTickMark.BorderColor = System.Drawing.Color.Transparent;
            s1.MinorTickMark.FillColor = System.Drawing.Color.White;
            s1.MinorTickMark.Width = Convert.ToSingle(2);
            s1.Name = "Default";
            s1.Width = Convert.ToSingle(0);

            return s1;
        }

        /// <summary>
        /// Works like RatioLabel but places the label slightly lower at Y 55, makes it 15 high with
        /// centred text, and leaves the border colour at its default.
        /// </summary>
        private Dundas.Gauges.WinControl.GaugeLabel MainLabel(string name, string text, string parentGauge)
        {
            Dundas.Gauges.WinControl.GaugeLabel label = new Dundas.Gauges.WinControl.GaugeLabel();
            label.BackColor = System.Drawing.Color.Empty;
            label.BackGradientEndColor = System.Drawing.Color.Empty;
            label.Location.X = Convert.ToSingle(30);
            label.Location.Y = Convert.ToSingle(55);
            label.Name = name;
            label.Parent = parentGauge;
            label.Size.Height = Convert.ToSingle(15);
            label.Size.Width = Convert.ToSingle(40);
            label.Text = text;
            label.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            label.TextColor = System.Drawing.Color.White;
            return label;
        }
        #endregion

        #region Percentage Gauges
        /// <summary>
        /// Uses the same 90/180 half dial and radius 60 as RatioScale but sets no minimum, maximum
        /// or tick interval, so the value range comes from library defaults.
        /// </summary>
        private Dundas.Gauges.WinControl.CircularScale PercScale()
        {
            Dundas.Gauges.WinControl.CircularScale s1 = new Dundas.Gauges.WinControl.CircularScale();
            s1.LabelStyle.RotateLabels = false;
            s1.LabelStyle.TextColor = System.Drawing.Color.White;
            s1.MajorTickMark.BorderColor = System.Drawing.Color.Transparent;
            s1.MajorTickMark.FillColor = System.Drawing.Color.White;
            s1.MajorTickMark.Shape = Dundas.Gauges.WinControl.MarkerStyle.Triangle;
            s1.MajorTickMark.Width = Convert.ToSingle(6);
            s1.MinorTickMark.BorderColor = System.Drawing.Color.Transparent;
            s1.MinorTickMark.Width = Convert.ToSingle(2);
            s1.Name = "Default";
            s1.Radius = Convert.ToSingle(60);
            s1.StartAngle = Convert.ToSingle(90);
            s1.SweepAngle = Convert.ToSingle(180);
            s1.Width = Convert.ToSingle(0);

            return s1;
        }
        #endregion

        #region Public Functions

        public void RefreshGauges()
        {
        }

        /// <summary>
        /// Finds the gauge by name in the given container, then the pointer by key ("Default" or
        /// "Goal"). If the gauge or the pointer is not found, nothing happens.
        /// </summary>
        private void SetPointerValue(Dundas.Gauges.WinControl.GaugeContainer gc, string name, double gaugeValue, string pointerKey)
        {

            Dundas.Gauges.WinControl.CircularGauge gc1 = (Dundas.Gauges.WinControl.CircularGauge)gc.CircularGauges.GetByName(name);

            if (gc1 != null)
            {
                Dundas.Gauges.WinControl.CircularPointer cp = (Dundas.Gauges.WinControl.CircularPointer)gc1.Pointers.GetByName(pointerKey);
                if (cp != null)
                {
                    try
                    {
                        // An ArgumentException from this assignment is shown in a message box
                        // instead of reaching the caller.
                        cp.Value = gaugeValue;
                    }
                    catch (ArgumentException e)
                    {
                        MessageBox.Show("Error setting needle: " + e.Message);
                    }
                }
            }

        }

        #endregion

		#endregion
	}
}

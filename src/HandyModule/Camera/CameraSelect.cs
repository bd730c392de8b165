/*
 * A dialog that lists the cameras of one type and returns the one picked. Choosing a type in
 * comboBoxType asks CameraFactoryBase for that type's cameras and fills comboBoxList, while
 * cameraEntities holds the CameraInfo at the same index as each shown name. OK copies the picked
 * entry into CameraInfo and sets DialogResult to true. Any other close leaves DialogResult unset,
 * so ShowDialog returns false. The constructor maps the caller's camera name to a CameraType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace HandyModule.Camera
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[LicenseProvider(typeof(Licensing2.ComponentLicenseProvider))]
	public partial class CameraSelect : Window
	{
		/// <summary>
		/// Parallel to comboBoxList.Items: entry i carries the CameraInfo for the name at index i,
		/// and both are cleared and refilled together.
		/// </summary>
		private List<CameraEntity> cameraEntities = new List<CameraEntity>();

		private CameraType cameraType;

		private CameraInfo cameraInfo;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CameraSelect(string name)
		{
			this.InitializeComponent();
			// The type list follows CameraType in enum order, as its index is cast to it.
			this.comboBoxType.ItemsSource = Enum.GetNames(typeof(CameraType));
			// Several names share one type. A name not listed leaves cameraType at its default,
			// the enum's zero value.
			switch (name)
			{
			case "板卡相机":
				this.CameraType = CameraType.CardNormal;
				break;
			case "USB":
			case "Mind":
				this.CameraType = CameraType.CardHalcon;
				break;
			case "灰色板卡":
			case "USB Webcam":
			case "彩色板卡":
				this.CameraType = CameraType.CardColor;
				break;
			case "国产大恒":
				this.CameraType = CameraType.GigEDahua;
				break;
			case "GigE":
			case "30万网口":
			case "维视":
				this.CameraType = CameraType.GigE;
				break;
			case "HIKVISION":
				this.CameraType = CameraType.GigEHik;
				break;
			case "偏振相机模组":
			case "织物瑕疵偏振相机":
				this.CameraType = CameraType.Polaroid;
				break;
			case "文件图片":
			case "UDP":
				this.CameraType = CameraType.File;
				break;
			case "UVC":
			case "国产摄像机":
			case "摄像头":
				this.CameraType = CameraType.GigENormal;
				break;
			}
		}

		public CameraType CameraType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				CameraType result;
				// Only the GigE group reads back as it was set. Every other value, such as
				// CardNormal, CardColor, Polaroid or File from the constructor, is returned as
				// USB.
				if (this.cameraType != CameraType.GigE)
				{
					if (this.cameraType != CameraType.GigEHik)
					{
						if (this.cameraType != CameraType.GigEDahua)
						{
							if (this.cameraType != CameraType.GigEOmron)
							{
								if (this.cameraType == CameraType.GigENormal)
								{
									result = CameraType.GigENormal;
								}
								else
								{
									result = CameraType.USB;
								}
							}
							else
							{
								result = CameraType.GigEOmron;
							}
						}
						else
						{
							result = CameraType.GigEDahua;
						}
					}
					else
					{
						result = CameraType.GigEHik;
					}
				}
				else
				{
					result = CameraType.GigE;
				}
				return result;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.cameraType = value;
			}
		}

		public CameraInfo CameraInfo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.cameraInfo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.cameraInfo = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ComboBoxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int index = this.comboBoxType.SelectedIndex;
			this.cameraEntities.Clear();
			this.comboBoxList.Items.Clear();
			// SelectedIndex is -1 when nothing is selected; that cast value, like any other, is
			// left to CameraTypeCheck. The list stays empty when the check fails or the factory
			// returns null.
			if (CameraFactoryBase.CameraTypeCheck((CameraType)index))
			{
				List<CameraInfo> list = new CameraFactoryBase{
					CameraType = ((CameraType)index)
				}.CreateCameraList();
				if (list != null)
				{
					foreach (CameraInfo cameraInfo in list)
					{
						this.cameraEntities.Add(new CameraEntity
						{
							Name = cameraInfo.Name,
							Value = cameraInfo
						});
						this.comboBoxList.Items.Add(cameraInfo.Name);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ComboBoxList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int index = this.comboBoxList.SelectedIndex;
			// Enables the buttons only for an index that has a matching entry; -1 after a clear
			// leaves them as they were.
			if (index >= 0 && index <= this.cameraEntities.Count - 1)
			{
				this.buttonOK.IsEnabled = true;
				this.buttonCancel.IsEnabled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ButtonOK_Click(object sender, RoutedEventArgs e)
		{
			int index = this.comboBoxList.SelectedIndex;
			// Without a valid selection, CameraInfo keeps its old value and the window closes with
			// no DialogResult.
			if (index >= 0 && index <= this.cameraEntities.Count - 1)
			{
				this.CameraInfo = this.cameraEntities[index].Value;
				base.DialogResult = true;
			}
			base.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ButtonCancel_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CameraSelect()
		{
			LicenseManager.Validate(typeof(CameraSelect));
		}
	}
}

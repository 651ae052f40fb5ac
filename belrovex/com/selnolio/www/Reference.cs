using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace belrovex.com.selnolio.www
{
	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getClosestsWeatherDataCompletedEventHandler(object sender, getClosestsWeatherDataCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getCurrentBuildCompletedEventHandler(object sender, getCurrentBuildCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getDemoVersionCompletedEventHandler(object sender, getDemoVersionCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getFavoriteAirportCompletedEventHandler(object sender, getFavoriteAirportCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getFavoriteAirportListCompletedEventHandler(object sender, getFavoriteAirportListCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getLiveWeatherDataByIcaoCompletedEventHandler(object sender, getLiveWeatherDataByIcaoCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getSearchWxByIcaoCompletedEventHandler(object sender, getSearchWxByIcaoCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getSearchWxByParameterCompletedEventHandler(object sender, getSearchWxByParameterCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getValidUserProfileCompletedEventHandler(object sender, getValidUserProfileCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getWeatherDataByIcaoCompletedEventHandler(object sender, getWeatherDataByIcaoCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getWeatherPresetDataCompletedEventHandler(object sender, getWeatherPresetDataCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getWeatherPresetListCompletedEventHandler(object sender, getWeatherPresetListCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void getWeatherThemeCompletedEventHandler(object sender, getWeatherThemeCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void setDeleteAllFavoriteAirportCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void setDeleteFavoriteAirportCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void setFavoriteAirportCompletedEventHandler(object sender, setFavoriteAirportCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void setFavoriteAirportv2CompletedEventHandler(object sender, AsyncCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	public delegate void setUserProfileCompletedEventHandler(object sender, setUserProfileCompletedEventArgs e);

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getClosestsWeatherDataCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getClosestsWeatherDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getCurrentBuildCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getCurrentBuildCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getDemoVersionCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getDemoVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getFavoriteAirportCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getFavoriteAirportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getFavoriteAirportListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getFavoriteAirportListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getLiveWeatherDataByIcaoCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getLiveWeatherDataByIcaoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getSearchWxByIcaoCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getSearchWxByIcaoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getSearchWxByParameterCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getSearchWxByParameterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getValidUserProfileCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getValidUserProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getWeatherDataByIcaoCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getWeatherDataByIcaoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getWeatherPresetDataCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getWeatherPresetDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getWeatherPresetListCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getWeatherPresetListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class getWeatherThemeCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal getWeatherThemeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class setFavoriteAirportCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal setFavoriteAirportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}

	[GeneratedCode("System.Web.Services", "4.8.4084.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class setUserProfileCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		internal setUserProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public System.Data.DataSet Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (System.Data.DataSet)this.results[0];
			}
		}
	}
}

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;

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
}

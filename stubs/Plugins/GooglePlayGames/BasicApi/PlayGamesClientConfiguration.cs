// Stand-in for the Google Play Games plug-in's client configuration and data-source choice.
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork
	}

	public struct PlayGamesClientConfiguration
	{
		private bool m_enable_saved_games;

		public bool EnableSavedGames
		{
			get { return m_enable_saved_games; }
		}

		public class Builder
		{
			private bool m_enable_saved_games;

			public Builder EnableSavedGames()
			{
				m_enable_saved_games = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();
				configuration.m_enable_saved_games = m_enable_saved_games;
				return configuration;
			}
		}
	}
}

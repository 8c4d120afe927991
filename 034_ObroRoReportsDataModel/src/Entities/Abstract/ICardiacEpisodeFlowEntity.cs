namespace ObroRo.ReportsDataModel.Entities.Abstract {
    /// <summary>
    /// Shared episode figures. The two counts are unsigned integers, while the other figures are
    /// preformatted strings.
    /// </summary>
    public interface ICardiacEpisodeFlowEntity {
        /// <summary>
        /// Gets the incomplete data.
        /// </summary>
        /// <value>
        /// The incomplete data.
        /// </value>
        uint IncompleteData { get;  }

        uint EpisodesNumberTotal { get;  }

        string PopulationServedBySystem { get; }

        string EpisodesNumberConfirmed { get; }

        string NonCardiacEtiology { get; }

        string CardiacEtiology { get; }
        }
}

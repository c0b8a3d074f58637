using System;

using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Plugins {

  //neu Xml aus einer Datenquelle holen und zur XML-Learnbase schreiben
	public delegate void ActionProgressHandler(int percentage);
	/// <summary>
	/// This is the import contract. PreProcess runs once before Execute on all sources, and
	/// PostProcess runs once after.
	/// </summary>
	public interface IOtherToMtiX : IPlugin {

		//this method is called before Execute is called on all import sources
		bool PreProcess();

		//this method is called after Execute is called on all import sources.
		//it can be used to cleanup or to modify the imported data
		bool PostProcess();

		//this method is called if the import was a successfull
		//the return value should be an xml document which will be added to the mtix-store
		//paramateres to use: custom settings like import filename or custom delimiter chars.
		System.Xml.XmlDocument Execute();
		System.Xml.XmlDocument CreateTermbaseDefinition();

		//this event notifies about progress if the datasource supports it
		event  ActionProgressHandler ActionProgress;
	}

	//read a given xml-entry and process anything.
	public interface IMtiXToOther : IPlugin {
		//parameteres to use: constrained mtiX-file (left site)
		void Execute(System.Xml.XmlDocument xmlEntry);
	}

	//Um mit MetaData zu arbeiten
	public interface IMtiXToMtiX : IPlugin {
		//parameteres to use: constrained mtiX-file (left site)
		System.Xml.XmlDocument Execute(System.Xml.XmlDocument xmlEntry);
	}

	//This is the standard Interface to implement plug-ins.
	public interface IPlugin {
		void  Init();
		/// <summary>
		/// PluginManager.Dispose calls this on every loaded instance.
		/// </summary>
		void  Dispose();
		/// <summary>
		/// This is the key used by PluginCollection's string indexer, matched case-sensitively.
		/// </summary>
		string  Name { get; }
		string  Description { get; }
		/// <summary>
		/// This is the key used by PluginCollection's Guid indexer. When ids are duplicated, only
		/// the first plug-in is reachable.
		/// </summary>
		Guid  UniqueId { get; }
		void Save(DataHelper dataHelper);
		void Load(DataHelper dataHelper);
	}

}

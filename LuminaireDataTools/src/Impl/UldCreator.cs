/*
 * Turns local files, URLs or byte arrays into luminaire products, and fills existing products or
 * their parts with photometric data. The detected file type picks the path: Unknown gives null or
 * false, SLD and ULD content is loaded into a new product as it is, and any other type is parsed
 * into photometry data from which a new ULD structure is built. CreateFromFile and CreateFromUrl
 * can hand a string to each other, depending on whether the file helper sees it as a local path or
 * a URL. Downloaded content is parsed from a temporary file that is deleted afterwards. Sending is
 * passed straight to the dispatcher, which this class disposes only when it created it.
 */
using System;
using System.IO;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Import.Public.Processor;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Abstracts.Exceptions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Sld;

namespace LuminaireDataTools.Impl
{
    /// <inheritdoc />
    public sealed class UldCreator : IUldCreator
    {
        private readonly IPhotometryLoader _photometryLoader;

        private readonly IUldDispatcher _uldDispatcher;

        private readonly IFileHelper _fileHelper;

        private readonly IProductFactory _productFactory;

        private readonly IUldObjectEnricher _uldObjectEnricher;

        private readonly IDownloader _downloader;

        /// <summary>
        /// True only when the parameterless constructor built the dependencies; Dispose and the
        /// finaliser then dispose the dispatcher, and no other dependency.
        /// </summary>
        private readonly bool _shouldDispose;

        /// <summary>
        /// Backing field for DefaultInstance: filled on the first read and reused after that, so
        /// every caller of DefaultInstance shares one creator built from the other classes' default
        /// instances.
        /// </summary>
        private static IUldCreator _defaultInstance;

        // ReSharper disable once ConvertToAutoProperty
        /// <summary>
        /// default instance of <see cref="IUldCreator"/>
        /// </summary>
        public static IUldCreator DefaultInstance => _defaultInstance
                                                     ?? (_defaultInstance = new UldCreator(PhotometryLoader.DefaultInstance, UldDispatcher.DefaultInstance, FileHelper.DefaultInstance, ProductFactory.DefaultInstance, UldObjectEnricher.DefaultInstance, Downloader.DefaultInstance));

        /// <summary>
        /// creates a new instance of <see cref="UldCreator"/> with default dependencies
        /// </summary>
        public UldCreator()
        {
            // A single suite factory is shared by the loader, the file helper and the enricher
            // created below.
            var factory = new PhotometrySuiteFactory();

            _photometryLoader = new PhotometryLoader(factory);
            _uldDispatcher = new UldDispatcher();
            _productFactory = new ProductFactory();
            // The file helper takes the product factory, so _productFactory has to be assigned
            // before this line.
            _fileHelper = new FileHelper(factory, _productFactory);
            _uldObjectEnricher = new UldObjectEnricher(factory);
            _downloader = new Downloader();

            _shouldDispose = true;
        }

        /// <summary>
        /// creates a new instance of <see cref="UldCreator"/> with the given dependencies
        /// </summary>
        public UldCreator(IPhotometryLoader photometryLoader, IUldDispatcher uldDispatcher, IFileHelper fileHelper, IProductFactory productFactory, IUldObjectEnricher uldObjectEnricher, IDownloader downloader)
        {
            _photometryLoader = photometryLoader;
            _uldDispatcher = uldDispatcher;
            _fileHelper = fileHelper;
            _productFactory = productFactory;
            _uldObjectEnricher = uldObjectEnricher;
            _downloader = downloader;

            // Injected dependencies stay owned by the caller, so disposing this creator leaves the
            // injected dispatcher alone.
            _shouldDispose = false;
        }

        /// <inheritdoc />
        public DispatchStatus SendToProject(IUldProduct product)
        {
            // Null and invalid products are not checked here; the dispatcher turns them into a
            // DispatchStatus.
            return _uldDispatcher.SendToProject(product);
        }

        /// <inheritdoc />
        public DispatchStatus SendToDatabase(IUldProduct product)
        {
            return _uldDispatcher.SendToDatabase(product);
        }

        /// <inheritdoc />
        public IUldProduct CreateEmptyUld()
        {
            var product = _productFactory.CreateUldProduct();
            // Both creator flags are set on the new empty product, combined with a bitwise OR.
            product.CreatorFlag = UldCreatorFlag.Ldt2Uld | UldCreatorFlag.EnrichMetadata;

            return product;
        }

        /// <inheritdoc />
        public bool TryCreateUldFromBinary(byte[] data, out IUldProduct product)
        {
            // Set first so that every false return leaves the out value null.
            product = null;

            // Data the factory cannot read is rejected before any product is allocated.
            if (!_productFactory.IsUldReadable(data))
            {
                return false;
            }

            try
            {
                product = _productFactory.CreateUldProduct();
                product.LoadFile(data);

                return true;
            }
            catch
            {
                // A product that fails part-way through LoadFile is disposed rather than returned;
                // the null-conditional also covers CreateUldProduct itself throwing.
                product?.Dispose();
                product = null;

                return false;
            }
        }

        /// <inheritdoc />
        public IProduct CreateFromFile(string file)
        {
            if (string.IsNullOrWhiteSpace(file))
            {
                throw new ArgumentException($"{nameof(file)} must not be null, empty or whitespace", nameof(file));
            }

            // A local path is tried first, so a string the helper accepts both ways is read from
            // disk; the original string goes in as the url argument and ends up on the photometric
            // object for photometric formats.
            if (_fileHelper.TryGetLocalPath(file, out var localPath))
            {
                return CreateFromFileInternal(localPath, file);
            }

            if (!_fileHelper.TryGetUrl(file, out _))
            {
                // A string that is neither a local path nor a URL gives null here, whereas
                // CreateFromUrl throws for the same input.
                return null;
            }

            return CreateFromUrl(file);
        }

        /// <inheritdoc />
        public IProduct CreateFromUrl(string file)
        {
            if (string.IsNullOrWhiteSpace(file))
            {
                throw new ArgumentException($"{nameof(file)} must not be null, empty or whitespace", nameof(file));
            }

            // A non-URL that is a local path is sent to CreateFromFile; that method tries the
            // local path first, so the two calls do not loop back and forth.
            if (!_fileHelper.TryGetUrl(file, out var url))
            {
                if (_fileHelper.TryGetLocalPath(file, out _))
                {
                    return CreateFromFile(file);
                }

                throw new ArgumentException($"{nameof(file)} must be a valid URL", nameof(file));
            }

            var downloadedFile = _downloader.Download(url);

            if (!_fileHelper.TryToSaveTemporary(downloadedFile, out var temporaryFile))
            {
                throw new UnableToCreateTempFileException($"Unable to create temporaryfile at {temporaryFile}");
            }

            // The finally block calls TryDelete whether CreateFromFileInternal returns or throws;
            // the caller's URL string, not the temporary path, is passed as the url.
            try
            {
                return CreateFromFileInternal(temporaryFile, file);
            }
            finally
            {
                _fileHelper.TryDelete(temporaryFile);
            }
        }

        /// <inheritdoc />
        public IProduct CreateFromSafeArray(byte[] bytes)
        {
            // Only null and zero-length arrays throw; content of unknown type gives null from
            // CreateFromFileInternal.
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentException($"{nameof(bytes)} must not be null or empty", nameof(bytes));
            }

            return CreateFromFileInternal(bytes);
        }

        /// <inheritdoc />
        public bool TryEnrichProduct(IUldProduct product, string file)
        {
            // The && short-circuits: a string that is not a local path returns false, and no
            // download is tried for URLs.
            return _fileHelper.TryGetLocalPath(file, out var localPath) && TryEnrichProductInternal(product, localPath, file);
        }

        /// <inheritdoc />
        public bool TryEnrichProduct(IUldProduct product, byte[] data)
        {
            // Unlike the file-path overload, this one sets no Url on the new photometric object,
            // since there is no source string.
            var format = _fileHelper.GetFileType(data);

            switch (format)
            {
                case FileType.Unknown:
                case FileType.SLD:
                    return false;

                case FileType.ULD:
                    // ULD content is loaded into the given product through LoadFile; photometric
                    // formats instead add a new data item to it.
                    product.LoadFile(data);
                    return true;

                default:
                    var photometricData = _photometryLoader.CreatePhotometryData(data);

                    EnrichUldProductFromPhotometricFile(product, photometricData, format);

                    return true;
            }
        }

        /// <summary>
        /// A path that does not exist throws FileNotFoundException, unlike the TryEnrich paths,
        /// which return false for it.
        /// </summary>
        private IProduct CreateFromFileInternal(string file, string url)
        {
            if (!_fileHelper.Exists(file))
            {
                throw new FileNotFoundException($"File {file} not exists", file);
            }

            var format = _fileHelper.GetFileType(file);

            return format switch
            {
                FileType.Unknown => null,
                FileType.SLD => CreateSld(file),
                FileType.ULD => CreateUld(file),
                _ => CreateUldFromPhotometricFile(file, url, format)
            };
        }

        private IProduct CreateFromFileInternal(byte[] data)
        {
            var format = _fileHelper.GetFileType(data);

            // ReSharper disable once ConvertIfStatementToReturnStatement
            return format switch
            {
                FileType.Unknown => null,
                FileType.SLD => CreateSld(data),
                FileType.ULD => CreateUld(data),
                _ => CreateUldFromPhotometricFile(data, format)
            };
        }

        private IProduct CreateUldFromPhotometricFile(string file, string url, FileType fileType)
        {
            var product = _productFactory.CreateUldProduct();

            EnrichUldProductFromPhotometricFile(product, file, url, fileType);

            return product;
        }

        private IProduct CreateUldFromPhotometricFile(byte[] data, FileType fileType)
        {
            var product = _productFactory.CreateUldProduct();

            EnrichUldProductFromPhotometricFile(product, data, fileType);

            return product;
        }

        private bool TryEnrichProductInternal(IUldProduct product, string file, string url)
        {
            if (!_fileHelper.Exists(file))
            {
                return false;
            }

            var format = _fileHelper.GetFileType(file);

            switch (format)
            {
                case FileType.Unknown:
                case FileType.SLD:
                    return false;

                case FileType.ULD:
                    product.LoadFile(file);
                    return true;

                default:
                    EnrichUldProductFromPhotometricFile(product, file, url, format);
                    return true;
            }
        }

        /// <summary>
        /// The photometric object returned by the core overload receives the caller's original
        /// string, e.g. the URL even when the data was parsed from a temporary copy.
        /// </summary>
        private void EnrichUldProductFromPhotometricFile(IUldProduct product, string file, string url, FileType fileType)
        {
            var photometricData = _photometryLoader.CreatePhotometryData(file);

            EnrichUldProductFromPhotometricFile(product, photometricData, fileType).Url = url;
        }

        private void EnrichUldProductFromPhotometricFile(IUldProduct product, byte[] data, FileType fileType)
        {
            var photometricData = _photometryLoader.CreatePhotometryData(data);

            EnrichUldProductFromPhotometricFile(product, photometricData, fileType);
        }

        /// <summary>
        /// Builds one data item holding one light-emitting object that points at one photometric
        /// object, enriches each from the same photometry, and only then links them into the
        /// product. Each call appends a further data item, so enriching a product twice gives two
        /// data items. The returned photometric object lets callers set its Url. The enrich calls
        /// here pass true, while the standalone enrich methods pass false.
        /// </summary>
        private IUldPhotometricObject EnrichUldProductFromPhotometricFile(IUldProduct product, IPhotometryData photometryData, FileType fileType)
        {
            // The data item comes from the product and the light-emitting object from the data
            // item, so this creation order is needed.
            var dataItem = _productFactory.CreateDataItem(product);
            var leo = _productFactory.CreateLightEmittingObject(dataItem, false);
            var photometricObj = _productFactory.CreatePhotometricObject();

            // The product-level enrich is the only one given the file type.
            _uldObjectEnricher.Enrich(product, photometryData, fileType);
            _uldObjectEnricher.Enrich(dataItem, photometryData);
            _uldObjectEnricher.Enrich(photometricObj, photometryData, true);
            _uldObjectEnricher.Enrich(leo, photometryData, true);

            // Links are set after enrichment, so the Enrich calls work on objects that are not yet
            // linked.
            leo.PhotometricObject = photometricObj;
            dataItem.LightEmittingObjs.Add(leo);
            product.DataItems.Add(dataItem);

            return photometricObj;
        }

        /// <inheritdoc />
        public bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, string file)
        {
            return _fileHelper.TryGetLocalPath(file, out var localPath) && TryEnrichPhotometricObjInternal(photometricObject, localPath, file);
        }

        /// <inheritdoc />
        public bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, byte[] data)
        {
            // ULD content is rejected here too, because a photometric object can only be filled
            // from a photometric format.
            var format = _fileHelper.GetFileType(data);

            switch (format)
            {
                case FileType.Unknown:
                case FileType.ULD:
                case FileType.SLD:
                    return false;

                default:
                    var photometricData = _photometryLoader.CreatePhotometryData(data);

                    _uldObjectEnricher.Enrich(photometricObject, photometricData, false);

                    return true;
            }
        }

        private bool TryEnrichPhotometricObjInternal(IUldPhotometricObject photometricObject, string file, string url)
        {
            if (!_fileHelper.Exists(file))
            {
                return false;
            }

            var format = _fileHelper.GetFileType(file);

            switch (format)
            {
                case FileType.Unknown:
                case FileType.ULD:
                case FileType.SLD:
                    return false;

                default:
                    var photometricData = _photometryLoader.CreatePhotometryData(file);

                    _uldObjectEnricher.Enrich(photometricObject, photometricData, false);
                    // Url is set after Enrich, so the caller's string replaces any Url the
                    // enricher may have written.
                    photometricObject.Url = url;

                    return true;
            }
        }

        /// <inheritdoc />
        public bool TryEnrichDataItem(IUldDataItem dataItem, string file)
        {
            // Only the local path goes on; data items do not get the original string as a Url.
            return _fileHelper.TryGetLocalPath(file, out var localPath) && TryEnrichDataItemInternal(dataItem, localPath);
        }
        private bool TryEnrichDataItemInternal(IUldDataItem dataItem, string file)
        {
            if (!_fileHelper.Exists(file))
            {
                return false;
            }

            var format = _fileHelper.GetFileType(file);

            switch (format)
            {
                case FileType.Unknown:
                case FileType.ULD:
                case FileType.SLD:
                    return false;

                default:
                    var photometricData = _photometryLoader.CreatePhotometryData(file);

                    _uldObjectEnricher.Enrich(dataItem, photometricData);

                    return true;
            }
        }

        /// <inheritdoc />
        public bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, string file)
        {
            return _fileHelper.TryGetLocalPath(file, out var localPath) && TryEnrichLightEmittingObjInternal(leo, localPath, file);
        }

        /// <inheritdoc />
        public bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, byte[] data)
        {
            var format = _fileHelper.GetFileType(data);

            switch (format)
            {
                case FileType.Unknown:
                case FileType.ULD:
                case FileType.SLD:
                    return false;

                default:
                    var photometricData = _photometryLoader.CreatePhotometryData(data);

                    _uldObjectEnricher.Enrich(leo, photometricData, false);

                    return true;
            }
        }

        private bool TryEnrichLightEmittingObjInternal(IUldLightEmittingObject leo, string file, string url)
        {
            if (!_fileHelper.Exists(file))
            {
                return false;
            }

            var format = _fileHelper.GetFileType(file);

            switch (format)
            {
                case FileType.Unknown:
                case FileType.ULD:
                case FileType.SLD:
                    return false;

                default:
                    var photometricData = _photometryLoader.CreatePhotometryData(file);

                    _uldObjectEnricher.Enrich(leo, photometricData, false);

                    // The Url is stored only when the light-emitting object already has a
                    // photometric object; otherwise only the enrich result stays.
                    if (leo.PhotometricObject != null)
                    {
                        leo.PhotometricObject.Url = url;
                    }

                    return true;
            }
        }

        /// <summary>
        /// SLD content is loaded into a separate SLD product type and never converted to ULD.
        /// </summary>
        private IProduct CreateSld(string file)
        {
            var product = _productFactory.CreateSldProduct();
            product.LoadFile(file);

            return product;
        }

        private IProduct CreateSld(byte[] data)
        {
            var product = _productFactory.CreateSldProduct();
            product.LoadFile(data);

            return product;
        }

        private IProduct CreateUld(string file)
        {
            var product = _productFactory.CreateUldProduct();
            product.LoadFile(file);

            return product;
        }

        private IProduct CreateUld(byte[] data)
        {
            var product = _productFactory.CreateUldProduct();
            product.LoadFile(data);

            return product;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            DisposeDispatcher();

            // SuppressFinalize stops the finaliser from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// finaliser
        /// </summary>
        ~UldCreator()
        {
            // Disposes an owned dispatcher when Dispose was never called.
            DisposeDispatcher();
        }

        private void DisposeDispatcher()
        {
            if (!_shouldDispose)
            {
                return;
            }
            _uldDispatcher.Dispose();
        }
    }
}

/*
 * Gives typed repositories a shared HttpClient wrapper for the app's web API. Every call prefixes
 * the relative uri with Settings.EnderecoApi. The GET helpers read the body as a string and
 * deserialize it with Json.NET into one object or a list. The POST helpers send an empty or
 * JSON-serialized body and deserialize every reply as a MessageDTO. Subclasses choose T, the
 * entity type used by the non-generic overloads.
 */
using MiveVio.Core.DTOs;
using MiveVio.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MiveVio.Repository
{
    public class BaseRepository<T>
    {
        protected HttpClient client;
        public BaseRepository()
        {
            client = new HttpClient();
            // Each repository instance creates its own client. With the 20-second timeout, a slow
            // server surfaces as a canceled task, which StatusAtualTestDrive reports as a
            // connection error.
            client.Timeout = TimeSpan.FromSeconds(20);
        }

        protected async Task<U> GetAsync<U>(string uri)
        {
            var response = await GetJsonAsync(uri);
            return JsonConvert.DeserializeObject<U>(response);
        }

        protected async Task<T> GetAsync(string uri)
        {
            return await GetAsync<T>(uri);
        }

        protected async Task<List<T>> GetListAsync(string uri)
        {
            return await GetListAsync<T>(uri);
        }

        protected async Task<List<U>> GetListAsync<U>(string uri)
        {
            var response = await GetJsonAsync(uri);
            return JsonConvert.DeserializeObject<List<U>>(response);
        }

        async Task<string> GetJsonAsync(string uri)
        {
            // Callers pass paths that start with a slash, such as "/vendedor/123", and the path is
            // appended directly to the base address.
            var url = $"{Settings.EnderecoApi}{uri}";
            // GetStringAsync throws when the response status is not successful, so GET errors
            // reach the caller as exceptions.
            return await client.GetStringAsync(url);
        }

        protected async Task<MessageDTO> Post(string uri)
        {
            var url = $"{Settings.EnderecoApi}{uri}";
            // Unlike the GET path, the POST helpers do not check the status code, and an error
            // response body is still parsed as a MessageDTO.
            var response = await client.PostAsync(url, new StringContent(""));
            var resultString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<MessageDTO>(resultString);
        }

        protected async Task<MessageDTO> Post<U>(string uri)
        {
            var url = $"{Settings.EnderecoApi}{uri}";
            var response = await client.PostAsync(url, new StringContent("", Encoding.UTF8, "application/json"));
            var resultString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<MessageDTO>(resultString);
        }

        protected async Task<MessageDTO> Post<U>(string uri, U entity)
        {
            var url = $"{Settings.EnderecoApi}{uri}";
            var response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(entity), Encoding.UTF8, "application/json"));
            var resultString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<MessageDTO>(resultString);
        }

        protected async Task<MessageDTO> Post(string uri, T entity)
        {
            var url = $"{Settings.EnderecoApi}{uri}";
            var response = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(entity), Encoding.UTF8, "application/json"));
            var resultString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<MessageDTO>(resultString);
        }


        protected async Task<MessageDTO> PostFile(string uri, MultipartFormDataContent content)
        {
            var url = $"{Settings.EnderecoApi}{uri}";
            var response = await client.PostAsync(url, content);
            var resultString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<MessageDTO>(resultString);
        }

    }
}
